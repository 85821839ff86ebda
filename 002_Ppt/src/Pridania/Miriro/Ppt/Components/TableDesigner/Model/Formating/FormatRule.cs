/*
 * Abstract base for the table designer's conditional formatting rules: it owns the StopIfTrue flag
 * and the PropertyChanged plumbing that subclass setters call. It also fixes the contract each
 * rule type implements for copying (Clone) and XML round-tripping (Serialize and FromXElement).
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating
{
    public abstract class FormatRule : INotifyPropertyChanged
    {
        private bool _stopIfTrue;

        public bool StopIfTrue
        {
            get { return _stopIfTrue; }
            set
            {
                if (value != _stopIfTrue)
                {
                    _stopIfTrue = value;
                    OnPropertyChanged("StopIfTrue");
                }
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public abstract FormatRule Clone();

        /// <summary>
        /// Typed convenience over Clone; throws InvalidCastException when the copy's runtime type
        /// is neither T nor derived from T.
        /// </summary>
        public T Clone<T>() where T : FormatRule
        {
            return (T)Clone();
        }

        public abstract System.Xml.Linq.XElement Serialize();

        public abstract void FromXElement(System.Xml.Linq.XElement element);
    }
}
