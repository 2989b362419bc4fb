using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SoundBox.CustomCultures
{
    public static class CustomCulturesManager
    {
        #region Static Fields

        /// <summary>
        ///     The _custom cultures
        /// </summary>
        private static readonly List<CustomCultureItem> _customCultures;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes static members of the <see cref="CustomCulturesManager" /> class.
        /// </summary>
        static CustomCulturesManager()
        {
            _customCultures = new List<CustomCultureItem>();

            var haitianCreole = new CustomCultureItem("Haitian Creole", "ht");
            haitianCreole.Children.Add(new CustomCultureItem("Haitian Creole (Haiti)", "ht-HT"));
            _customCultures.Add(haitianCreole);

            var samoan = new CustomCultureItem("Samoan", "sm");
            samoan.Children.Add(new CustomCultureItem("Samoan (Samoa)", "sm-WS"));
            _customCultures.Add(samoan);

            var ga = new CustomCultureItem("Ga", "gaa");
            _customCultures.Add(ga);

            var northernKurdish = new CustomCultureItem("Northern Kurdish", "kmr");
            _customCultures.Add(northernKurdish);

            var iloko = new CustomCultureItem("Iloko", "ilo");
            _customCultures.Add(iloko);

            var twi = new CustomCultureItem("Twi", "twi");
            _customCultures.Add(twi);

            var ewe = new CustomCultureItem("Ewe", "ewe");
            _customCultures.Add(ewe);

            var hiligaynon = new CustomCultureItem("Hiligaynon", "hil");
            _customCultures.Add(hiligaynon);

            var javanese = new CustomCultureItem("Javanese", "jv");
            _customCultures.Add(javanese);

            var pangasinan = new CustomCultureItem("Pangasinan", "pag");
            _customCultures.Add(pangasinan);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Gets the custom culture list.
        /// </summary>
        /// <returns>IEnumerable{CustomCultureItem}.</returns>
        public static IEnumerable<CustomCultureItem> GetCustomCultureList()
        {
            // Flattens the tree into one list that holds parents and children alike, so callers
            // and lookups can match any culture name, neutral or specific. A new list is built on
            // every call.
            var result = new List<CustomCultureItem>();
            foreach (var item in _customCultures)
            {
                AddItem(result, item);
            }
            // Ordinal comparison sorts by code unit, so capitals sort before lower case; "Haitian
            // Creole (Haiti)" follows "Haitian Creole" because the shorter prefix comes first.
            result.Sort((x, y) => string.Compare(x.EnglishName, y.EnglishName, StringComparison.Ordinal));
            return result;
        }

        /// <summary>
        ///     Creates the custom culture.
        /// </summary>
        /// <param name="cultureName">Name of the culture.</param>
        public static void CreateCustomCulture(string cultureName)
        {
            // Matching is case-insensitive through lower-casing; a name not in this switch is
            // silently ignored and nothing is registered. A null name throws here.
            switch (cultureName.ToLowerInvariant())
            {
                case "ht":
                    CreateCultureHaitianNeutral();
                    break;
                // The specific culture sets its parent to "ht", which must resolve when the parent
                // is set, so the neutral culture has to be registered before this one.
                case "ht-ht":
                    CreateCultureHaitianCreole();
                    break;
                case "sm":
                    CreateCultureSamoanNeutral();
                    break;
                // Same ordering rule as for Haitian Creole: "sm" has to exist before "sm-WS" can
                // be built.
                case "sm-ws":
                    CreateCultureSamoan();
                    break;
                case "gaa":
                    CreateCultureGaNeutral();
                    break;
                case "kmr":
                    CreateCultureNorthernKurdishNeutral();
                    break;
                case "ilo":
                    CreateCultureIlokoNeutral();
                    break;
                case "twi":
                    CreateCultureTwiNeutral();
                    break;
                case "ewe":
                    CreateCultureEweNeutral();
                    break;
                case "hil":
                    CreateCultureHiligaynonNeutral();
                    break;
                case "jv":
                    CreateCultureJavaneseNeutral();
                    break;
                case "pag":
                    CreateCulturePangasinanNeutral();
                    break;
            }
        }

        /// <summary>
        ///     Deletes the custom culture.
        /// </summary>
        /// <param name="cultureName">Name of the culture.</param>
        public static void DeleteCustomCulture(string cultureName)
        {
            // Only names from the custom list are unregistered, so a built-in culture passed here
            // is left untouched.
            if (IsCustomCulture(cultureName))
            {
                // The name is passed as given; the lookup above ignores case, so "HT-ht" reaches
                // Unregister unchanged.
                CultureAndRegionInfoBuilder.Unregister(cultureName);
            }
        }

        /// <summary>
        ///     Does the culture exist.
        /// </summary>
        /// <param name="cultureName">Name of the culture.</param>
        /// <returns><c>true</c> if [does culture exist] [the specified culture name]; otherwise, <c>false</c>.</returns>
        public static bool DoesCultureExist(string cultureName)
        {
            // Checks every culture the system knows, built-in or custom, ignoring case.
            return
                CultureInfo.GetCultures(CultureTypes.AllCultures)
                    .Any(culture => string.Equals(culture.Name, cultureName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        ///     Does the custom culture exist.
        /// </summary>
        /// <param name="cultureName">Name of the culture.</param>
        /// <returns><c>true</c> if [does custom culture exist] [the specified culture name]; otherwise, <c>false</c>.</returns>
        public static bool DoesCustomCultureExist(string cultureName)
        {
            // Limited to cultures registered by a user, so a built-in culture with the same name
            // gives false here.
            return
                CultureInfo.GetCultures(CultureTypes.UserCustomCulture)
                    .Any(culture => string.Equals(culture.Name, cultureName, StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Adds the item and all of its children to the list.
        /// </summary>
        /// <param name="cultures">The cultures.</param>
        /// <param name="item">The item.</param>
        private static void AddItem(List<CustomCultureItem> cultures, CustomCultureItem item)
        {
            cultures.Add(item);
            foreach (var child in item.Children)
            {
                AddItem(cultures, child);
            }
        }

        /// <summary>
        ///     Registers the culture.
        /// </summary>
        /// <param name="cib">The cib.</param>
        private static void RegisterCulture(CultureAndRegionInfoBuilder cib)
        {
            // Register writes to the system culture store, which normally needs administrative
            // rights, and fails if the culture is already registered.
            cib.Register();
        }

        /// <summary>
        ///     Creates the culture haitian neutral.
        /// </summary>
        private static void CreateCultureHaitianNeutral()
        {
            // Each neutral builder follows the same pattern: start from the current culture, then
            // override the names; a neutral culture carries no region data. Fields not overridden,
            // such as calendar and number formats, come from whatever the machine's current
            // culture is.
            var cib = new CultureAndRegionInfoBuilder("ht", CultureAndRegionModifiers.Neutral);

            // Populate the culture and region definition with data from an
            // existing culture.
            cib.LoadDataFromCultureInfo(CultureInfo.CurrentCulture);

            // A neutral culture hangs directly under the invariant culture, so resource fallback
            // goes straight from this language to invariant.
            cib.Parent = CultureInfo.InvariantCulture;

            // Localization
            cib.CultureEnglishName = "Haitian Creole";
            // The native name holds a non-ASCII letter, so this file must be saved and compiled
            // with an encoding that keeps it.
            cib.CultureNativeName = "kreyòl";

            // ISO Language Names
            cib.ThreeLetterISOLanguageName = "hat";

            // Windows Language Names
            cib.ThreeLetterWindowsLanguageName = "HAT";

            // ISO Language Names
            cib.TwoLetterISOLanguageName = "ht";

            RegisterCulture(cib);
        }

        /// <summary>
        ///     Creates the culture haitian creole.
        /// </summary>
        private static void CreateCultureHaitianCreole()
        {
            // A specific culture needs region data as well as language data; unlike the neutral
            // builders, this one sets every region name below.
            var cib = new CultureAndRegionInfoBuilder("ht-HT", CultureAndRegionModifiers.None);

            // Populate the culture and region definition with data from an
            // existing culture.
            cib.LoadDataFromCultureInfo(CultureInfo.CurrentCulture);

            // Replace the culture's copy of region definition with data
            // from an existing copy.
            cib.LoadDataFromRegionInfo(RegionInfo.CurrentRegion);

            // Constructing CultureInfo("ht") throws if the neutral culture is not registered yet.
            cib.Parent = new CultureInfo("ht");

            // Localization
            cib.CultureEnglishName = "Haitian Creole (Haiti)";
            cib.CultureNativeName = "kreyòl (Ayiti)";

            // GeoId must match the system geographic identifier for the region; the region names
            // below should describe the same country.
            cib.GeoId = 103;
            cib.RegionEnglishName = "Haiti";
            cib.RegionNativeName = "Ayiti";

            // ISO Language Names, Codes and Numbers
            cib.ThreeLetterISOLanguageName = "hat";
            cib.ThreeLetterISORegionName = "hti";

            // Windows Language Names
            cib.ThreeLetterWindowsLanguageName = "HAT";
            cib.ThreeLetterWindowsRegionName = "HTI";

            // ISO Language Names, Codes and Numbers
            cib.TwoLetterISOLanguageName = "ht";
            cib.TwoLetterISORegionName = "HT";

            RegisterCulture(cib);
        }

        /// <summary>
        ///     Creates the culture samoan neutral.
        /// </summary>
        private static void CreateCultureSamoanNeutral()
        {
            var cib = new CultureAndRegionInfoBuilder("sm", CultureAndRegionModifiers.Neutral);

            // Populate the culture and region definition with data from an
            // existing culture.
            cib.LoadDataFromCultureInfo(CultureInfo.CurrentCulture);

            cib.Parent = CultureInfo.InvariantCulture;

            // Localization
            cib.CultureEnglishName = "Samoan";
            // The native name includes a macron and an apostrophe, so the file's encoding must
            // keep them.
            cib.CultureNativeName = "Gagana fa'a Sāmoa";

            // ISO Language Names
            cib.ThreeLetterISOLanguageName = "smo";

            // Windows Language Names
            cib.ThreeLetterWindowsLanguageName = "SMO";

            // ISO Language Names
            cib.TwoLetterISOLanguageName = "sm";

            RegisterCulture(cib);
        }

        /// <summary>
        ///     Creates the culture samoan.
        /// </summary>
        private static void CreateCultureSamoan()
        {
            // Same pattern as Haitian Creole (Haiti); its parent "sm" must already be registered.
            var cib = new CultureAndRegionInfoBuilder("sm-WS", CultureAndRegionModifiers.None);

            // Populate the culture and region definition with data from an
            // existing culture.
            cib.LoadDataFromCultureInfo(CultureInfo.CurrentCulture);

            // Replace the culture's copy of region definition with data
            // from an existing copy.
            cib.LoadDataFromRegionInfo(RegionInfo.CurrentRegion);

            cib.Parent = new CultureInfo("sm");

            // Localization
            cib.CultureEnglishName = "Samoan (Samoa)";
            cib.CultureNativeName = "Gagana fa'a Sāmoa (Sāmoa)";

            // Geographic identifier for the region; it must agree with the ISO region codes set
            // below.
            cib.GeoId = 259;
            cib.RegionEnglishName = "Samoa";
            cib.RegionNativeName = "Sāmoa";

            // ISO Language Names, Codes and Numbers
            cib.ThreeLetterISOLanguageName = "smo";
            cib.ThreeLetterISORegionName = "wsm";

            // Windows Language Names
            cib.ThreeLetterWindowsLanguageName = "SMO";
            cib.ThreeLetterWindowsRegionName = "WSM";

            // ISO Language Names, Codes and Numbers
            cib.TwoLetterISOLanguageName = "sm";
            cib.TwoLetterISORegionName = "WS";

            RegisterCulture(cib);
        }

        /// <summary>
        ///     Creates the culture ga neutral.
        /// </summary>
        private static void CreateCultureGaNeutral()
        {
            // The code has three letters, so both the two-letter and three-letter ISO language
            // names below are set to the same value; the other three-letter neutral cultures do
            // the same.
            var cib = new CultureAndRegionInfoBuilder("gaa", CultureAndRegionModifiers.Neutral);

            // Populate the culture and region definition with data from an
            // existing culture.
            cib.LoadDataFromCultureInfo(CultureInfo.CurrentCulture);

            cib.Parent = CultureInfo.InvariantCulture;

            // Localization
            cib.CultureEnglishName = "Ga";
            cib.CultureNativeName = "Gã";

            // ISO Language Names
            cib.ThreeLetterISOLanguageName = "gaa";

            // Windows Language Names
            cib.ThreeLetterWindowsLanguageName = "GAA";

            // ISO Language Names
            cib.TwoLetterISOLanguageName = "gaa";

            RegisterCulture(cib);
        }

        /// <summary>
        ///     Creates the culture northern kurdish neutral.
        /// </summary>
        private static void CreateCultureNorthernKurdishNeutral()
        {
            var cib = new CultureAndRegionInfoBuilder("kmr", CultureAndRegionModifiers.Neutral);

            // Populate the culture and region definition with data from an
            // existing culture.
            cib.LoadDataFromCultureInfo(CultureInfo.CurrentCulture);

            cib.Parent = CultureInfo.InvariantCulture;

            // Localization
            cib.CultureEnglishName = "Northern Kurdish";
            cib.CultureNativeName = "Kurmancî";

            // ISO Language Names
            cib.ThreeLetterISOLanguageName = "kmr";

            // Windows Language Names
            cib.ThreeLetterWindowsLanguageName = "KMR";

            // ISO Language Names
            cib.TwoLetterISOLanguageName = "kmr";

            RegisterCulture(cib);
        }

        /// <summary>
        ///     Creates the culture iloko neutral.
        /// </summary>
        private static void CreateCultureIlokoNeutral()
        {
            var cib = new CultureAndRegionInfoBuilder("ilo", CultureAndRegionModifiers.Neutral);

            // Populate the culture and region definition with data from an
            // existing culture.
            cib.LoadDataFromCultureInfo(CultureInfo.CurrentCulture);

            cib.Parent = CultureInfo.InvariantCulture;

            // Localization
            cib.CultureEnglishName = "Iloko";
            cib.CultureNativeName = "Iloko";

            // ISO Language Names
            cib.ThreeLetterISOLanguageName = "ilo";

            // Windows Language Names
            cib.ThreeLetterWindowsLanguageName = "ILO";

            // ISO Language Names
            cib.TwoLetterISOLanguageName = "ilo";

            RegisterCulture(cib);
        }

        /// <summary>
        ///     Creates the culture twi neutral.
        /// </summary>
        private static void CreateCultureTwiNeutral()
        {
            var cib = new CultureAndRegionInfoBuilder("twi", CultureAndRegionModifiers.Neutral);

            // Populate the culture and region definition with data from an
            // existing culture.
            cib.LoadDataFromCultureInfo(CultureInfo.CurrentCulture);

            cib.Parent = CultureInfo.InvariantCulture;

            // Localization
            cib.CultureEnglishName = "Twi";
            cib.CultureNativeName = "Twi";

            // ISO Language Names
            cib.ThreeLetterISOLanguageName = "twi";

            // Windows Language Names
            cib.ThreeLetterWindowsLanguageName = "TWI";

            // ISO Language Names
            cib.TwoLetterISOLanguageName = "twi";

            RegisterCulture(cib);
        }

        /// <summary>
        ///     Creates the culture ewe neutral.
        /// </summary>
        private static void CreateCultureEweNeutral()
        {
            var cib = new CultureAndRegionInfoBuilder("ewe", CultureAndRegionModifiers.Neutral);

            // Populate the culture and region definition with data from an
            // existing culture.
            cib.LoadDataFromCultureInfo(CultureInfo.CurrentCulture);

            cib.Parent = CultureInfo.InvariantCulture;

            // Localization
            cib.CultureEnglishName = "Ewe";
            cib.CultureNativeName = "Ewe";

            // ISO Language Names
            cib.ThreeLetterISOLanguageName = "ewe";

            // Windows Language Names
            cib.ThreeLetterWindowsLanguageName = "EWE";

            // ISO Language Names
            cib.TwoLetterISOLanguageName = "ewe";

            RegisterCulture(cib);
        }

        /// <summary>
        ///     Creates the culture hiligaynon neutral.
        /// </summary>
        private static void CreateCultureHiligaynonNeutral()
        {
            var cib = new CultureAndRegionInfoBuilder("hil", CultureAndRegionModifiers.Neutral);

            // Populate the culture and region definition with data from an
            // existing culture.
            cib.LoadDataFromCultureInfo(CultureInfo.CurrentCulture);

            cib.Parent = CultureInfo.InvariantCulture;

            // Localization
            cib.CultureEnglishName = "Hiligaynon";
            cib.CultureNativeName = "Hiligaynon";

            // ISO Language Names
            cib.ThreeLetterISOLanguageName = "hil";

            // Windows Language Names
            cib.ThreeLetterWindowsLanguageName = "HIL";

            // ISO Language Names
            cib.TwoLetterISOLanguageName = "hil";

            RegisterCulture(cib);
        }

        /// <summary>
        ///     Creates the culture javanese neutral.
        /// </summary>
        private static void CreateCultureJavaneseNeutral()
        {
            var cib = new CultureAndRegionInfoBuilder("jv", CultureAndRegionModifiers.Neutral);

            // Populate the culture and region definition with data from an
            // existing culture.
            cib.LoadDataFromCultureInfo(CultureInfo.CurrentCulture);

            cib.Parent = CultureInfo.InvariantCulture;

            // Localization
            cib.CultureEnglishName = "Javanese";
            cib.CultureNativeName = "Javanese";

            // ISO Language Names
            cib.ThreeLetterISOLanguageName = "jav";

            // Windows Language Names
            cib.ThreeLetterWindowsLanguageName = "JAV";

            // ISO Language Names
            cib.TwoLetterISOLanguageName = "jv";

            RegisterCulture(cib);
        }

        /// <summary>
        ///     Creates the culture pangasinan neutral.
        /// </summary>
        private static void CreateCulturePangasinanNeutral()
        {
            var cib = new CultureAndRegionInfoBuilder("pag", CultureAndRegionModifiers.Neutral);

            // Populate the culture and region definition with data from an
            // existing culture.
            cib.LoadDataFromCultureInfo(CultureInfo.CurrentCulture);

            cib.Parent = CultureInfo.InvariantCulture;

            // Localization
            cib.CultureEnglishName = "Pangasinan";
            cib.CultureNativeName = "Pangasinan";

            // ISO Language Names
            cib.ThreeLetterISOLanguageName = "pag";

            // Windows Language Names
            cib.ThreeLetterWindowsLanguageName = "PAG";

            // ISO Language Names
            cib.TwoLetterISOLanguageName = "pag";

            RegisterCulture(cib);
        }

        /// <summary>
        ///     Gets the custom culture.
        /// </summary>
        /// <param name="cultureName">Name of the culture.</param>
        /// <returns>CustomCultureItem.</returns>
        private static CustomCultureItem GetCustomCulture(string cultureName)
        {
            // Searches the flattened list, so children are found as well as top-level items; gives
            // null when nothing matches.
            return GetCustomCultureList().FirstOrDefault(x => x.CultureName.Equals(cultureName, StringComparison.OrdinalIgnoreCase));
        }
        #endregion

        /// <summary>
        /// Returns null, not an empty sequence, for an unknown name; a known culture with no
        /// children gives an empty sequence.
        /// </summary>
        public static IEnumerable<string> GetChildCultures(string cultureName)
        {
            var item = GetCustomCulture(cultureName);

            // The Select is lazy and reads the item's live Children list each time it is
            // enumerated.
            return item?.Children.Select(x => x.CultureName);
        }

        public static string GetParentCulture(string cultureName)
        {
            var item = GetCustomCulture(cultureName);

            if (item == null)
                return null;

            // Contains compares by reference; this works because the flattened list holds the same
            // item instances as the static tree.
            var parent = GetCustomCultureList().FirstOrDefault(x => x.Children.Contains(item));

            // Null both for a top-level culture and for a name that is not in the custom list.
            return parent?.CultureName;
        }

        /// <summary>
        /// Determines whether [is custom culture] [the specified culture name].
        /// </summary>
        /// <param name="cultureName">Name of the culture.</param>
        /// <returns><c>true</c> if [is custom culture] [the specified culture name]; otherwise, <c>false</c>.</returns>
        public static bool IsCustomCulture(string cultureName)
        {
            // True for any name in the custom tree, ignoring case, whether or not it is currently
            // registered on the machine.
            return GetCustomCultureList().Any(x => x.CultureName.Equals(cultureName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
