/*
 * Creates a NotifiableObject whose value is kept in the configuration file under the given node
 * and key, with a default value.
 */
using Pridania.Miriro.Common.Configuration;

namespace Pridania.Miriro.Common.Model
{
    public static class ObjectFactory
    {
        public static NotifiableObject<T> CreateSetting<T>(string node, string key, T defaultValue)
        {
            return new NotifiableObject<T>(new ObjectStoreConfigurationFile<T>(node, key, defaultValue));
        }
    }
}
