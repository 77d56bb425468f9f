/*
 * Stand-in for the maker's PaddedwallDAL library, which can't be had: one shared instance of T,
 * made on first use.
 */
namespace PaddedwallDAL
{
    public class Singleton<T> where T : class, new()
    {
        private static readonly System.Lazy<T> instance = new System.Lazy<T>(() => new T());

        public static T Instance => instance.Value;
    }
}
