// Stand-in for the RaltaLia framework (the maker's shared library, not available): the language
// switch and the look-up of an assembly's translation strings.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace RaltaLia.Localization
{
	/// <summary>
	/// A form or panel that hands out the resource manager of its translation strings.
	/// </summary>
	public interface ITranslatableContainer
	{
		ResourceManager GetRessMgr();
	}

	public class LVLanguage
	{
		private static string mLanguage = "";
		private static Hashtable mResManagers = new Hashtable();

		/// <summary>
		/// Raised by SetLanguage; every form applies its texts again.
		/// </summary>
		public static event EventHandler Translate;

		/// <summary>
		/// Each form's LVLanguagePropertyProvider, keyed by the form.
		/// </summary>
		public static Hashtable LanguagePropertyProviderHashtable = new Hashtable();

		/// <summary>
		/// Makes the language (an RFC 1766 name such as "en-US") the current UI culture of the
		/// calling thread and raises Translate. A name that is no culture keeps the culture.
		/// </summary>
		public static void SetLanguage(string language)
		{
			mLanguage = language;
			try
			{
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
			}
			catch (ArgumentException)
			{
			}
			if (Translate != null)
				Translate(null, EventArgs.Empty);
		}

		public static string GetLanguage()
		{
			return mLanguage;
		}

		/// <summary>
		/// The resource manager of the assembly's Resources.Translation.Strings, or null when it
		/// has none.
		/// </summary>
		public static ResourceManager GetTranslateResManager(Assembly assembly)
		{
			lock (mResManagers)
			{
				if (!mResManagers.ContainsKey(assembly))
				{
					ResourceManager resMgr = null;
					foreach (Type type in assembly.GetTypes())
					{
						if (type.FullName.EndsWith(".Resources.Translation.Strings"))
							resMgr = new ResourceManager(type.FullName, assembly);
					}
					mResManagers[assembly] = resMgr;
				}
				return (ResourceManager)mResManagers[assembly];
			}
		}

		public static string GetText(string key, Assembly assembly)
		{
			return GetTranslateResManager(assembly).GetString(key);
		}
	}
}
