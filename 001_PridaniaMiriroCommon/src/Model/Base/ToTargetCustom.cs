namespace Pridania.Miriro.Common.Model.Base
{
    /// <summary>
    /// Decides whether a property is written to the target; true means continue.
    /// </summary>
    public delegate bool ToTargetCustom(ModelProperties model, string propertyName, object target);
}
