/*
 * An IObjectStore that keeps nothing itself. Every read and write goes to the shared
 * ConfigurationFile obtained from PridaniaFactory. A read asks that file for Node/Key and passes
 * DefaultValue along. A write upserts the value under the same node and key.
 */
namespace Pridania.Miriro.Common.Model
{
    public class ObjectStoreConfigurationFile<T> : IObjectStore<T>
    {
        private readonly string _node;
        private readonly string _key;
        private readonly T _defaultValue;

        public ObjectStoreConfigurationFile(string node, string key, T defaultValue)
        {
            _node = node;
            _key = key;
            _defaultValue = defaultValue;
        }

        public string Node => _node;
        public string Key => _key;
        public T DefaultValue => _defaultValue;

        #region Implementation of IObjectStore

        public T Value 
        {
            get
            {
                return PridaniaFactory.GetInstance<Configuration.ConfigurationFile>().TryGetValue(Node, Key, DefaultValue);
            }
            set
            {
                PridaniaFactory.GetInstance<Configuration.ConfigurationFile>().UpsertNode(Node, Key, value);
            }
        }


        #endregion
    }
}
