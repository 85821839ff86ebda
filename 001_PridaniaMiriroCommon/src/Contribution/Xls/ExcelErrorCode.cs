namespace Pridania.Miriro.Common.Contribution.Xls {
    /// <summary>
    /// Values that Excel hands out through Range.Value2 for cells with an error (#DIV/0!, #N/A, ...).
    /// https://stackoverflow.com/questions/22979292/excel-interop-distinguish-between-cell-error-types
    /// </summary>
    public enum ExcelErrorCode {
        ErrDiv0 = -2146826281,
        ErrGettingData = -2146826245,
        ErrNA = -2146826246,
        ErrName = -2146826259,
        ErrNull = -2146826288,
        ErrNum = -2146826252,
        ErrRef = -2146826265,
        ErrValue = -2146826273
    }
}
