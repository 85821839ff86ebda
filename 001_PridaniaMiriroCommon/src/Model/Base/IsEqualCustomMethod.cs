namespace Pridania.Miriro.Common.Model.Base
{
    /// <summary>
    /// Custom comparison of a property value; <see cref="SamePropertyValues.NotProceed"/> lets the model compare.
    /// </summary>
    public delegate SamePropertyValues IsEqualCustomMethod(ModelProperties model, string propertyName, object value, object other);
}
