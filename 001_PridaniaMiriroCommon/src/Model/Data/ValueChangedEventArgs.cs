using System.ComponentModel;

namespace Pridania.Miriro.Common.Model.Data
{
    /// <summary>
    /// Property change that carries the old and the new value.
    /// </summary>
    public class ValueChangedEventArgs : PropertyChangedEventArgs
    {
        public ValueChangedEventArgs(string propertyName, object valueOld, object valueNew)
            : base(propertyName)
        {
            ValueOld = valueOld;
            ValueNew = valueNew;
        }

        public object ValueOld { get; }

        public object ValueNew { get; }
    }
}
