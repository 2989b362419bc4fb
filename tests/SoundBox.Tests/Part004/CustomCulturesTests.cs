/*
 * Checks CustomCulturesManager's static queries over its fixed list of custom cultures, and its
 * create and delete of registrations. Name matching is case-insensitive throughout: inputs such as
 * "FR-fr", "HT" or "ILO" find their cultures. A name that is not in the list gives null from the
 * relative lookups, while a listed culture with no children gives an empty result.
 * CreateCustomCulture and DeleteCustomCulture must be paired, because a second create of the same
 * name throws until the first is deleted.
 */
using System;
using System.Linq;
using SoundBox.CustomCultures;
using Xunit;

namespace SoundBox.Tests.Part004
{
    public class CustomCulturesTests
    {
        [Fact]
        public void GetCustomCultureList_FlattensTreeSortedByEnglishName()
        {
            var names = CustomCulturesManager.GetCustomCultureList().Select(x => x.EnglishName).ToList();

            // The flattened list holds 12 entries, neutral and specific cultures together.
            Assert.Equal(12, names.Count);
            // Comparing against an ordinal sort of the same list proves the order is ordinal, so
            // uppercase letters sort before lowercase.
            Assert.Equal(names.OrderBy(x => x, StringComparer.Ordinal), names);
            // "Haitian Creole" is a prefix of "Haitian Creole (Haiti)", so under ordinal order the
            // specific culture sits directly after its neutral parent.
            Assert.Equal(names.IndexOf("Haitian Creole") + 1, names.IndexOf("Haitian Creole (Haiti)"));
        }

        [Fact]
        public void DoesCultureExist_KnowsSystemCulturesIgnoringCase()
        {
            Assert.True(CustomCulturesManager.DoesCultureExist("FR-fr"));
            Assert.False(CustomCulturesManager.DoesCultureExist("xx-QQ"));
        }

        [Fact]
        public void DoesCustomCultureExist_IsFalseForBuiltInCulture()
        {
            // A culture the system already provides does not count as custom.
            Assert.False(CustomCulturesManager.DoesCustomCultureExist("fr-FR"));
        }

        [Fact]
        public void GetChildCultures_ListsSpecificCultures()
        {
            // The name in the result keeps its canonical casing, "ht-HT", even though the query
            // used "HT".
            Assert.Equal(new[] { "ht-HT" }, CustomCulturesManager.GetChildCultures("HT"));
            // A listed culture with no specific cultures gives an empty sequence, not null;
            // compare the unknown name below.
            Assert.Empty(CustomCulturesManager.GetChildCultures("gaa"));
        }

        [Fact]
        public void GetParentCulture_OfSpecificIsNeutral_OfNeutralIsNull()
        {
            // The parent is given as the neutral name in lowercase, whatever casing the specific
            // name had.
            Assert.Equal("sm", CustomCulturesManager.GetParentCulture("SM-ws"));
            Assert.Null(CustomCulturesManager.GetParentCulture("sm"));
        }

        [Fact]
        public void IsCustomCulture_OnlyNamesInTheList()
        {
            Assert.True(CustomCulturesManager.IsCustomCulture("ILO"));
            Assert.True(CustomCulturesManager.IsCustomCulture("ht-HT"));
            Assert.False(CustomCulturesManager.IsCustomCulture("fr-FR"));
        }

        [Fact]
        public void CreateAndDeleteCustomCulture_RegisterAndUnregister()
        {
            // The neutral culture is registered before its specific culture, and the specific
            // culture is created with mixed casing.
            CustomCulturesManager.CreateCustomCulture("ht");
            CustomCulturesManager.CreateCustomCulture("HT-ht");

            // The store refuses a second registration until the culture is deleted.
            Assert.Throws<InvalidOperationException>(() => CustomCulturesManager.CreateCustomCulture("ht"));
            // Deleting works with casing that differs from the create call.
            CustomCulturesManager.DeleteCustomCulture("HT");
            CustomCulturesManager.CreateCustomCulture("ht");

            // Both registrations are removed before the test ends, so a later run does not hit the
            // duplicate-registration exception.
            CustomCulturesManager.DeleteCustomCulture("ht");
            CustomCulturesManager.DeleteCustomCulture("ht-HT");
        }

        [Fact]
        public void UnknownName_IsNotCustomAndHasNoRelatives()
        {
            Assert.False(CustomCulturesManager.IsCustomCulture("xx"));
            // For an unknown name the child lookup gives null, unlike the empty result for "gaa"
            // above.
            Assert.Null(CustomCulturesManager.GetChildCultures("xx"));
            Assert.Null(CustomCulturesManager.GetParentCulture("xx"));
        }
    }
}
