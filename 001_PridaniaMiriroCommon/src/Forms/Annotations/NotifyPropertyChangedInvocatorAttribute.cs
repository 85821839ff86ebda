using System;

namespace Pridania.Miriro.Common.Forms.Annotations
{
    /// <summary>
    /// Marks the method that raises <see cref="System.ComponentModel.INotifyPropertyChanged.PropertyChanged"/>
    /// (code annotation in the style of JetBrains.Annotations).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        public NotifyPropertyChangedInvocatorAttribute()
        {
        }

        public NotifyPropertyChangedInvocatorAttribute(string parameterName)
        {
            ParameterName = parameterName;
        }

        /// <summary>
        /// Name of the parameter that receives the property name
        /// </summary>
        public string ParameterName { get; private set; }
    }
}
