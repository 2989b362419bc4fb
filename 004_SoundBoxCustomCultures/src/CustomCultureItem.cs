/*
 * Holds one culture entry as a tree node: an English display name, a culture identifier, and child
 * entries nested beneath it.
 */
using System.Collections.Generic;

namespace SoundBox.CustomCultures
{
    public class CustomCultureItem
    {
        public string EnglishName { get; private set; }
        public string CultureName { get; private set; }
        public List<CustomCultureItem> Children { get; private set; }

        public CustomCultureItem(string englishName, string cultureName)
        {
            EnglishName = englishName;
            CultureName = cultureName;
            // Children starts empty and never null; callers add nested entries to this list
            // directly.
            Children = new List<CustomCultureItem>();
        }
    }
}
