/*
 * Checks that business type 62 resolves to a name and a category with its icon, and that an
 * unknown id fails in both the creator and the category helper.
 */
using System;
using ObneVia.Utils;
using Xunit;

namespace ObneVia.Tests
{
    public class BusinessTypeTests
    {
        [Fact]
        public void CreateBusinessTypeGivesNameAndCategory()
        {
            var businessType = BusinessTypeCreator.CreateBusinessType(62);

            Assert.Equal("Ausgangsrechnung", businessType.Name);
            Assert.Equal("Kontrolle", businessType.BusinessCategory.Name);
            Assert.EndsWith("category_control_green_25.png", businessType.BusinessCategory.Icon);
        }

        [Fact]
        public void CreateBusinessTypeOfAnUnknownIdThrows()
        {
            // The same unknown id fails differently in the two lookups: the creator throws
            // NotImplementedException and the category helper throws ArgumentException.
            Assert.Throws<NotImplementedException>(() => BusinessTypeCreator.CreateBusinessType(9999));
            Assert.Throws<ArgumentException>(() => BusinessCategoryHelper.BusinessCategoryForBusinessType(9999));
        }
    }
}
