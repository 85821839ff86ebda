/*
 * Gives view models an Annotation and a PropertyChanged event.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Pridania.Miriro.Common.Model.Data
{
    /// <summary>
    /// Base of the view models: an <see cref="Annotation"/> and property change notification.
    /// </summary>
    public abstract class ModelBase : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Annotation.Empty makes a new annotation on each access, so models made this way never
        /// share one.
        /// </summary>
        protected ModelBase()
            : this(Annotation.Empty)
        {
        }

        protected ModelBase(Annotation annotation)
        {
            Annotation = annotation;
        }

        public Annotation Annotation { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name when no name is given.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Does nothing here; subclasses override it to release subscriptions and children.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
