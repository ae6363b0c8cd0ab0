/*
 * Base for plain (non-MonoBehaviour) managers that live for the whole run. Instance is made on
 * first use, so Singleton<T>.Instance and T.Instance reach the same object.
 */
namespace ZendaRa
{
    public class Singleton<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
