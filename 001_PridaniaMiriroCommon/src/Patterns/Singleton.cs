namespace Pridania.Miriro.Common.Patterns
{
    /// <summary>
    /// Base class of a class with one shared instance, created on first use.
    /// </summary>
    public abstract class Singleton<T> where T : class, new()
    {
        private static readonly System.Lazy<T> _instance = new System.Lazy<T>(() => new T());

        public static T Instance => _instance.Value;
    }
}
