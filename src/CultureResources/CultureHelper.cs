/*
 * Keeps one cached CultureManager in static fields, built from the resource assembly. It is
 * rebuilt when the requested LCID or culture name changes. If a manager does not report Loaded, it
 * falls back to LCID 1 or "en-US". It also saves and restores the thread's cultures, and lazily
 * caches a system culture read from the Win32 GetSystemDefaultLCID. The LCID and name paths share
 * the one cached manager, so each returns whatever was built last.
 */
using Autodesk.Common.AResourcesControl;
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace CultureResources
{
	internal class CultureHelper
	{
		private static Assembly resourceAssembly;

		private static CultureManager cultureManager;

		/// <summary>
		/// The value -1 ensures the first call to GetCultureManagerByLcid with a real LCID takes
		/// the create path.
		/// </summary>
		private static long currentLcid = -1L;

		private static string currentCultureName = "";

		private static CultureInfo systemUiCulture;

		private static CultureInfo systemCulture;

		private static CultureInfo savedUiCulture;

		private static CultureInfo savedCulture;

		[DllImport("kernel32.dll")]
		private static extern int GetSystemDefaultLCID();

		public static Assembly GetResourceAssembly()
		{
			if (CultureHelper.resourceAssembly == null)
			{
				return Assembly.GetExecutingAssembly();
			}
			else
			{
				return CultureHelper.resourceAssembly;
			}
		}

		public static void SetResourceAssembly(Assembly e)
		{
			CultureHelper.resourceAssembly = e;
		}

		public static CultureManager GetCultureManager()
		{
			return CultureHelper.cultureManager;
		}

		public static CultureManager GetCultureManagerByLcid(long e)
		{
			// With the same LCID, the cached manager is reused. For example, two calls with 1033
			// create the manager once and then return that same instance.
			if (e == CultureHelper.currentLcid)
			{
				if (CultureHelper.cultureManager == null)
				{
					CultureHelper.cultureManager = new CultureManager(CultureHelper.GetResourceAssembly(), e);
					if (!CultureHelper.cultureManager.Loaded())
					{
						CultureHelper.cultureManager = new CultureManager(CultureHelper.GetResourceAssembly(), (long)1);
					}
				}
				return CultureHelper.cultureManager;
			}
			else
			{
				CultureHelper.currentLcid = e;
				return CultureHelper.CreateCultureManagerByLcid(e);
			}
		}

		/// <summary>
		/// This always replaces the shared cached manager, so GetCultureManager afterwards returns
		/// this one.
		/// </summary>
		public static CultureManager CreateCultureManagerByLcid(long e)
		{
			CultureHelper.cultureManager = new CultureManager(CultureHelper.GetResourceAssembly(), e);
			if (!CultureHelper.cultureManager.Loaded())
			{
				CultureHelper.cultureManager = new CultureManager(CultureHelper.GetResourceAssembly(), (long)1);
			}
			return CultureHelper.cultureManager;
		}

		public static CultureManager GetCultureManagerByName(string e)
		{
			// A rebuild also happens when the thread UI culture has moved away from the cached
			// name. For example, if "de-DE" is cached and the thread is now "fr-FR", asking again
			// for "de-DE" creates a new manager.
			if (e != CultureHelper.currentCultureName || CultureHelper.currentCultureName != Thread.CurrentThread.CurrentUICulture.Name)
			{
				CultureHelper.currentCultureName = e;
				return CultureHelper.CreateCultureManagerByName(e);
			}
			else
			{
				if (CultureHelper.cultureManager == null)
				{
					CultureHelper.cultureManager = new CultureManager(CultureHelper.GetResourceAssembly(), e);
					if (!CultureHelper.cultureManager.Loaded())
					{
						CultureHelper.cultureManager = new CultureManager(CultureHelper.GetResourceAssembly(), "en-US");
					}
				}
				return CultureHelper.cultureManager;
			}
		}

		public static CultureManager CreateCultureManagerByName(string e)
		{
			CultureHelper.cultureManager = new CultureManager(CultureHelper.GetResourceAssembly(), e);
			if (!CultureHelper.cultureManager.Loaded())
			{
				CultureHelper.cultureManager = new CultureManager(CultureHelper.GetResourceAssembly(), "en-US");
			}
			return CultureHelper.cultureManager;
		}

		/// <summary>
		/// Only one level is saved. A second call overwrites the saved values, so
		/// RestoreThreadCulture returns only to the cultures in place before the latest call.
		/// </summary>
		public static void SetThreadCulture(string e)
		{
			CultureHelper.savedUiCulture = Thread.CurrentThread.CurrentUICulture;
			CultureHelper.savedCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(e);
			Thread.CurrentThread.CurrentCulture = new CultureInfo(e);
		}

		/// <summary>
		/// This expects SetThreadCulture to have run first, because the saved fields are only
		/// assigned there.
		/// </summary>
		public static void RestoreThreadCulture()
		{
			Thread.CurrentThread.CurrentUICulture = CultureHelper.savedUiCulture;
			Thread.CurrentThread.CurrentCulture = CultureHelper.savedCulture;
		}

		/// <summary>
		/// If building from the system LCID throws, the thread culture at the first call is cached
		/// and returned from then on.
		/// </summary>
		public static CultureInfo GetSystemCulture()
		{
			if (CultureHelper.systemCulture == null)
			{
				try
				{
					CultureHelper.systemCulture = new CultureInfo(CultureHelper.GetSystemDefaultLCID());
				}
				catch (Exception)
				{
					CultureHelper.systemCulture = Thread.CurrentThread.CurrentCulture;
				}
			}
			return CultureHelper.systemCulture;
		}

		public static CultureInfo GetSystemUiCulture()
		{
			if (CultureHelper.systemUiCulture == null)
			{
				try
				{
					CultureHelper.systemUiCulture = new CultureInfo(CultureHelper.GetSystemDefaultLCID());
				}
				catch (Exception)
				{
					CultureHelper.systemUiCulture = Thread.CurrentThread.CurrentUICulture;
				}
			}
			return CultureHelper.systemUiCulture;
		}
	}
}
