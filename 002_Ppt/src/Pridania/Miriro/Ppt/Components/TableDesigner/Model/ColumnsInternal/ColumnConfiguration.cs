namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Xml.Linq;
    using Pridania.Miriro.Common.Model.Data;

    /// <summary>
    /// The settings of a column that its layout keeps as XML: the seperator, the grouping and what each column type adds.
    /// </summary>
    public abstract class ColumnConfiguration : ModelBase
    {
        protected const string _FORMAT = "Format";
        protected const string _GROUPING_MODE = "GroupingMode";
        protected const string _LCID = "LCID";
        private const string _SHOW_SEPERATOR = "ShowSeperator";

        protected ColumnConfiguration(Column column)
        {
            Column = column ?? throw new ArgumentNullException(nameof(column));
            Properties = new Dictionary<string, object> { { _SHOW_SEPERATOR, false } };
            GroupingModesItems = new ObservableCollection<GroupingMode>((GroupingMode[])Enum.GetValues(typeof(GroupingMode)));
        }

        [Browsable(false)]
        public Column Column { get; private set; }

        /// <summary>
        /// Values of the settings by name.
        /// </summary>
        protected Dictionary<string, object> Properties { get; private set; }

        /// <summary>
        /// True when the configuration was read from XML.
        /// </summary>
        [Browsable(false)]
        public bool HasDeserialized { get; protected set; }

        /// <summary>
        /// True when a design's configuration is read into the column's (<see cref="FromDesignDeserialize"/>).
        /// </summary>
        [Browsable(false)]
        public bool FromDesignDeserializationRequired { get; protected set; }

        [Browsable(false)]
        public ObservableCollection<GroupingMode> GroupingModesItems { get; protected set; }

        [DefaultValue(false)]
        public bool ShowSeperator
        {
            get => PropertyGet<bool>(_SHOW_SEPERATOR);
            set
            {
                if (value != ShowSeperator)
                {
                    PropertyDirectSet(value, _SHOW_SEPERATOR);
                    OnPropertyChanged();
                    Column.Table.Columns.RaiseShowSeperatorChanged(Column);
                }
            }
        }

        public GroupingMode GroupingMode
        {
            get => Column.GroupingMode;
            set
            {
                if (value != Column.GroupingMode)
                {
                    Column.GroupingMode = value;
                    OnPropertyChanged();
                }
            }
        }

        public T PropertyGet<T>(string name) => PropertyDirectGet<T>(name);

        /// <summary>
        /// Sets a setting and tells the table's columns that it changed.
        /// </summary>
        public void PropertySet<T>(T value, string name)
        {
            if (!Equals(PropertyDirectGet<T>(name), value))
            {
                PropertyDirectSet(value, name);
                OnPropertyChanged(name);
                Column.Table.Columns.RaiseCustomConfigurationPropertyChanged(Column, name);
            }
        }

        public T PropertyDirectGet<T>(string name) => Properties.TryGetValue(name, out var value) ? (T)value : default(T);

        /// <summary>
        /// Sets a setting without telling anyone.
        /// </summary>
        public void PropertyDirectSet<T>(T value, string name) => Properties[name] = value;

        public abstract XElement Serialize();

        public abstract void Deserialize(XElement element);

        /// <summary>
        /// Reads the settings a design gives its columns; nothing for most column types.
        /// </summary>
        public virtual void FromDesignDeserialize(XElement element)
        {
        }

        /// <summary>
        /// The XML element with the settings all column types share.
        /// </summary>
        protected XElement SerializeInternal()
        {
            return new XElement(GetType().Name, new XElement(_SHOW_SEPERATOR, ShowSeperator.ToString()));
        }

        protected void DeserializeInternal(XElement element)
        {
            if (bool.TryParse(element?.Element(_SHOW_SEPERATOR)?.Value, out var show))
            {
                PropertyDirectSet(show, _SHOW_SEPERATOR);
            }
        }
    }
}
