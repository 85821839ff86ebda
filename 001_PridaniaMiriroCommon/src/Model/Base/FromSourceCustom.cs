namespace Pridania.Miriro.Common.Model.Base
{
    /// <summary>
    /// Decides whether a property is read from the source; true means continue.
    /// </summary>
    public delegate bool FromSourceCustom(ModelProperties model, string propertyName, object source);
}
