/*
 * Maps a culture to a language code using a remote XML list of "lang" elements, loaded once with
 * the same double-checked lock pattern as the song directory. GetJwCode tries the culture and then
 * each parent in turn. It returns the "code" attribute of the first "lang" element whose "id"
 * equals the culture name, ignoring case, or null if none does.
 */
namespace SoundBox2014.SongAndLyricInstallation
{
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using SoundBox.Core;

    internal static class LanguageCodes
    {
        #region Literal Fields

        private static readonly object _locker = new object();

        #endregion

        #region Static Fields

        /// <summary>
        /// Stays null until a load succeeds; volatile for the unlocked read in LoadXDoc.
        /// </summary>
        private static volatile XDocument _xDoc;

        #endregion

        #region Static Methods

        private static void LoadXDoc()
        {
            if (_xDoc is null)
            {
                lock (_locker)
                {
                    if (_xDoc is null)
                    {
                        _xDoc = WebLoad.XDocLoadWithUserAgent(
                            StaticWebDataFiles.LanguageCodesUrl1,
                            StaticWebDataFiles.LanguageCodesUrl2);
                    }
                }
            }
        }

        public static string GetJwCode(CultureInfo ci)
        {
            string result = null;

            if (ci != null)
            {
                var localCi = new CultureInfo(ci.Name);
                // For "fr-CA" with no entry, the next try is "fr"; reaching the invariant culture
                // ends the loop with null.
                while (result is null && !string.IsNullOrEmpty(localCi.Name))
                {
                    result = InternalGetJwCode(localCi);
                    if (result is null)
                    {
                        localCi = localCi.Parent;
                    }
                }
            }

            return result;
        }

        private static string InternalGetJwCode(CultureInfo ci)
        {
            string result = null;

            if (ci != null)
            {
                LoadXDoc();

                // Searches "lang" elements at any depth. Two entries with the same id make
                // SingleOrDefault throw, and nothing here catches it.
                var elem =
                    _xDoc.Root?.Descendants("lang")
                        .SingleOrDefault(
                            l => l.Attribute("id").Value.Equals(ci.Name, System.StringComparison.InvariantCultureIgnoreCase));

                if (elem != null)
                {
                    result = elem.Attribute("code").Value;
                }
            }

            return result;
        }

        #endregion
    }
}
