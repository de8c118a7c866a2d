/*
 * Caches ResourceManager objects in a static Hashtable keyed by resource name, and hands out
 * strings and resource sets through them. GetInstance creates a manager the first time a name is
 * used, under a lock on the type, and stores it; later calls with that name reuse it. The string
 * helpers turn a lookup failure into a logged error and a fallback value instead of an exception.
 * Resource sets are taken in the product culture from ConfigManager.
 */
using System;
using System.Text;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Collections;

using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.verification;
using log4net;


namespace TorreNia.LanveMex.common.utils
{
	public class ResourceManagerFactory : IDisposable
	{
		// all Resource Managers (instances of ResourceManager)
		static System.Collections.Hashtable m_resources = new Hashtable();

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(ResourceManagerFactory));

		/// <summary>
		/// Only static members are reachable from outside, since no instance can be built there.
		/// </summary>
		private ResourceManagerFactory()
		{
		}

		/// <summary>
		/// used to release every ResourceManager in hashtable
		/// </summary>
		public void Dispose()
		{
			lock (typeof(ResourceManagerFactory))
			{			
				if (m_resources != null)
				{
					// Each cached manager releases its resource sets, then the cache is emptied,
					// so the next GetInstance builds a fresh manager.
					foreach (ResourceManager rm in m_resources.Values)
					{
						rm.ReleaseAllResources();
					}

					m_resources.Clear();
				}
			}
		}

		/// <summary>
		/// used to get instance of ResourceManager class from hashtable.
		/// </summary>
		/// <param name="resourcename">resource name</param>
		/// <returns>instance of ResourceManager class</returns>
		public static ResourceManager GetInstance(string resourcename)
		{
			// Uses the assembly of the code that called this overload.
			return GetInstance(resourcename, System.Reflection.Assembly.GetCallingAssembly());
		}

        /// <summary>
        /// used to get instance of ResourceManager class from hashtable.
        /// </summary>
        /// <param name="resourcename">resource name</param>
        /// <returns>instance of ResourceManager class</returns>
        public static ResourceManager GetInstance(string resourcename, System.Reflection.Assembly assembly)
        {
            // An unlocked read serves the common hit. The recheck under the lock means two threads
            // asking for a new name at once create only one manager. The key is the name alone, so
            // once a manager exists the assembly argument is ignored.
            ResourceManager res = (ResourceManager)m_resources[resourcename];

            if (res == null)
            {
                lock (typeof(ResourceManagerFactory))
                {
                    res = (ResourceManager)m_resources[resourcename];
                    if (res == null)
                    {
                        res = CreateInstance(resourcename, assembly);

                        // CreateInstance either returns a manager or throws, so a successful call
                        // always ends up cached.
                        if (res != null)
                            m_resources[resourcename] = res;
                    }
                }
            }

            return res;
        }

        public static CultureInfo ProductCulture
		{
			get
			{
				return ConfigManager.Culture;
			}
		}

        /// <summary>
        /// creates an ResourceManager instance
        /// </summary>
        /// <param name="resourcename"></param>
        /// <returns></returns>
        protected static ResourceManager CreateInstance(string resourcename, System.Reflection.Assembly assembly)
        {
            ResourceManager res = null;
            CultureInfo ci = ProductCulture;
            // The culture is only logged here; the manager itself carries none.
            log.DebugFormat("CreateInstance details: assembly is '{0}', resourcename is '{1}', culture is '{2}'",
                assembly.CodeBase, resourcename, ci.Name);
            try
            {
                res = new ResourceManager(resourcename, assembly);
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw;
            }

            return res;
        }

		public static ResourceSet GetResourceSet(System.Reflection.Assembly assembly, string resourcename)
		{
			ResourceManager rm = GetInstance(resourcename, assembly);

			if (rm == null)
			{
				return null;
			}

			// Builds the set if needed and falls back through parent cultures when the exact
			// culture has none.
			return rm.GetResourceSet(ProductCulture, true, true);
		}


		public static string GetString(System.Reflection.Assembly assembly, string resourcename, string strID, string strDefault)
		{
			ResourceManager rm = GetInstance(resourcename, assembly);
			if (rm != null)
			{
				try
				{
					// GetString without a culture argument looks the string up in the current
					// thread's UI culture, not ProductCulture.
					string text = rm.GetString(strID);

					// A missing id gives strDefault; an exception is logged and also ends in
					// strDefault.
					if (text == null)
						return strDefault;

					return text;
				}
				catch (Exception e)
				{
					log.ErrorFormat(StringsVerifier.LoggedString("Error loading string (id={0})."), strID);
					log.Error(e);
				}
			}      

			return strDefault;
        }

		public static string GetString(System.Reflection.Assembly assembly, string resourcename, string strID)
		{
			ResourceManager rm = GetInstance(resourcename, assembly);
			if (rm != null)
			{
				try
				{
					// Gives null for a missing id or when no manager exists; exceptions are logged
					// with the assembly, resource name and id, then null is returned.
					return rm.GetString(strID);
				}
				catch (Exception e)
				{
					log.Error(e);
                    log.ErrorFormat(StringsVerifier.LoggedString("Details: assembly is '{0}', resourcename is '{1}', strID is '{2}'"), assembly.CodeBase, resourcename, strID);
				}
			}      

			return null;
		}


    }
}
