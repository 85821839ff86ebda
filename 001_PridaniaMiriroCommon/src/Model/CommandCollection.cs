using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// Useful ObservableCollection with RelayCommands
    /// </summary>
    public class CommandCollection : ObservableCollection<CommandBase>
    {
        public CommandCollection()
        {
            
        }

        /// <summary>
        /// The base constructor copies the items, so later changes to the list do not reach this
        /// collection.
        /// </summary>
        public CommandCollection(List<CommandBase> list)
            :this(list.ToEnumerable<CommandBase>()) {}

        /// <summary>
        /// The indexers and CommandByType return the first match in collection order, or null when
        /// none matches. The title lookup is case-sensitive.
        /// </summary>
        public CommandCollection(IEnumerable<CommandBase> collection)
            :base(collection){}


        /// <summary>
        /// Returns instance by type
        /// </summary> 
        public ICommand this[Type type]
            => this.FirstOrDefault(type.IsInstanceOfType);

        /// <summary>
        /// Returns instance by annotation title
        /// </summary> 
        public ICommand this[string typeStr]
            => this.FirstOrDefault(a => a.Annotation.Title.Value == typeStr);

        /// <summary>
        /// Returns instance by given type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T CommandByType<T>() where T : RelayCommand
        => this.FirstOrDefault(a=>typeof(T).IsInstanceOfType(a)) as T;
    }
}
