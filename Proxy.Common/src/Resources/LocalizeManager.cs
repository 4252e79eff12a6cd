/*
 * Lazily creates one shared Localize instance the first time the Localize property is read and
 * returns that same instance to every later caller; the private constructor prevents other
 * instances.
 */
using Proxy.Common.Resources;
using System;

namespace Proxy.Common.Resources
{
    public sealed class LocalizeManager
    {
        private LocalizeManager()
        {
        }

        private static Localize m_Localize;

        public static Localize Localize
        {
            get
            {

                if (m_Localize == null)
                {
                    lock (syncObj) 
                    {
                        // The second null check stops two threads that both saw null outside the
                        // lock from each building their own instance.
                        if (m_Localize == null) 
                        {
                            m_Localize = new Localize();
                        }
                    }
                }

                return m_Localize;
            }
        }

        private static Object syncObj = new Object();
    }
}
