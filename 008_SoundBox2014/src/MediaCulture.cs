/*
 * Picks the culture used for media once per process and caches it together with its base culture.
 * The current UI culture is used unless the command line gives a media language. Double-checked
 * locking keeps the lookup to a single run even when several threads call the getters first.
 */
using System.Globalization;
using System.Threading;

namespace SoundBox2014
{
    static class MediaCulture
    {
        private static volatile CultureInfo _currentMediaCulture;
        private static CultureInfo _currentMediaCultureBase;
        private static readonly object _locker = new object();

        private static void Load()
        {
            if (_currentMediaCulture == null)
            {
                lock (_locker)
                {
                    if (_currentMediaCulture == null)
                    {
                        // The base culture is assigned before the volatile field. A thread that
                        // sees a non-null culture therefore also sees the base culture.
                        var cult = GetMediaCulture();
                        _currentMediaCultureBase = Utils.GetBaseCulture(cult);
                        _currentMediaCulture = cult;
                    }
                }
            }
        }

        public static CultureInfo CurrentMediaCulture
        {
            get
            {
                Load();
                return _currentMediaCulture;
            }
        }

        /// <summary>
        /// Only used to check valid media filenames including the optional date suffix
        /// which utilises the language base for date format
        /// </summary>
        public static CultureInfo CurrentMediaCultureBase
        {
            get
            {
                Load();
                return _currentMediaCultureBase;
            }
        }

        private static CultureInfo GetMediaCulture()
        {
            var result = Thread.CurrentThread.CurrentUICulture;
            var lang = CommandLineParser.Instance.GetMediaLang();
            // An invalid language code is logged, and the UI culture stays as the result, so a bad
            // argument never stops startup.
            if (!string.IsNullOrEmpty(lang))
            {
                try
                {
                    result = CultureInfo.CreateSpecificCulture(lang);
                }
                catch (CultureNotFoundException)
                {
                    SoundBoxEventLog.WriteEventLogError("Language code not valid: " + lang);
                }
            }
            return result;
        }
    }
}
