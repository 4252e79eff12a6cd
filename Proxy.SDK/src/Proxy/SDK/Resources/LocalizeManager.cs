/*
 * Holds one shared Localize instance that is created on first access. The double-checked lock on
 * syncObj makes concurrent first callers still get a single instance, and the private constructor
 * stops anyone from creating a LocalizeManager.
 */
namespace Proxy.SDK.Resources
{
    public sealed class LocalizeManager
    {
        private static object syncObj = new object();
        private static Localize m_Localize;
        public static Localize Localize
        {
            get
            {
                if (m_Localize == null)
                {
                    lock (syncObj)
                    {
                        if (m_Localize == null)
                        {
                            m_Localize = new Localize();
                        }
                    }
                }
                return m_Localize;
            }
        }

        // A private Constructor prevents any other class from instantiating.
        private LocalizeManager() { }
    }
}
