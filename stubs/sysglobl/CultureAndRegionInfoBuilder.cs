// Stand-in for System.Globalization.CultureAndRegionInfoBuilder and CultureAndRegionModifiers
// (.NET Framework sysglobl.dll), which register a custom culture with the Windows culture store.
// Neither the API nor the store exists here: Register keeps the builder in this process's own
// store, Unregister removes it. CultureInfo does not see this store.
using System;
using System.Collections.Generic;

namespace System.Globalization
{
    public enum CultureAndRegionModifiers
    {
        None = 0,
        Neutral = 1
    }

    public sealed class CultureAndRegionInfoBuilder
    {
        private static readonly Dictionary<string, CultureAndRegionInfoBuilder> _registered =
            new Dictionary<string, CultureAndRegionInfoBuilder>(StringComparer.OrdinalIgnoreCase);

        private readonly string _cultureName;
        private readonly CultureAndRegionModifiers _flags;

        public CultureAndRegionInfoBuilder(string cultureName, CultureAndRegionModifiers flags)
        {
            _cultureName = cultureName;
            _flags = flags;
        }

        public CultureInfo Parent { get; set; }
        public string CultureEnglishName { get; set; }
        public string CultureNativeName { get; set; }
        public string ThreeLetterISOLanguageName { get; set; }
        public string ThreeLetterWindowsLanguageName { get; set; }
        public string TwoLetterISOLanguageName { get; set; }
        public int GeoId { get; set; }
        public string RegionEnglishName { get; set; }
        public string RegionNativeName { get; set; }
        public string ThreeLetterISORegionName { get; set; }
        public string ThreeLetterWindowsRegionName { get; set; }
        public string TwoLetterISORegionName { get; set; }

        public void LoadDataFromCultureInfo(CultureInfo culture)
        {
            // Copies only these six properties; the .NET Framework builder also takes the
            // culture's calendars and its number, date and text formats.
            Parent = culture.Parent;
            CultureEnglishName = culture.EnglishName;
            CultureNativeName = culture.NativeName;
            ThreeLetterISOLanguageName = culture.ThreeLetterISOLanguageName;
            ThreeLetterWindowsLanguageName = culture.ThreeLetterWindowsLanguageName;
            TwoLetterISOLanguageName = culture.TwoLetterISOLanguageName;
        }

        public void LoadDataFromRegionInfo(RegionInfo region)
        {
            if ((_flags & CultureAndRegionModifiers.Neutral) != 0)
                throw new NotSupportedException("A neutral culture has no country/region data.");
            GeoId = region.GeoId;
            RegionEnglishName = region.EnglishName;
            RegionNativeName = region.NativeName;
            ThreeLetterISORegionName = region.ThreeLetterISORegionName;
            ThreeLetterWindowsRegionName = region.ThreeLetterWindowsRegionName;
            TwoLetterISORegionName = region.TwoLetterISORegionName;
        }

        public void Register()
        {
            lock (_registered)
            {
                if (_registered.ContainsKey(_cultureName))
                    throw new InvalidOperationException("The culture " + _cultureName + " is already registered.");
                _registered.Add(_cultureName, this);
            }
        }

        public static void Unregister(string cultureName)
        {
            lock (_registered)
            {
                // A name that was never registered is ignored here; the .NET Framework method
                // throws ArgumentException for it.
                _registered.Remove(cultureName);
            }
        }
    }
}
