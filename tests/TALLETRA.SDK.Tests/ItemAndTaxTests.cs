/*
 * Exercises the data managers for items, categories, item groups, price levels, sales taxes and
 * sales tax groups through the session of a TestDatabase fixture. Each test saves a record and
 * reads it back by ID and, where the manager offers it, by code, list, dictionary or date filter.
 * It then updates the record and deletes it by setting MarkedForDeletion and saving again. The
 * fixture's Count, Scalar and Logged queries confirm that child rows are gone and that deletions
 * were logged. All tests in the class share one database, so each test checks its own records by
 * ID.
 */
using System;
using System.Linq;
using TORSATRA.TALLETRA.SDK;
using TORSATRA.TALLETRA.SDK.BusinessEntities.Base;
using TORSATRA.TALLETRA.SDK.BusinessEntities.ItemInfo;
using TORSATRA.TALLETRA.SDK.BusinessEntities.TaxInfo;
using Xunit;

namespace TORSATRA.Tests
{
    /// <summary>
    /// Jobs 26-31: items, item categories, item groups, item price levels, sales taxes and sales tax groups.
    /// </summary>
    public class ItemAndTaxTests : IClassFixture<TestDatabase>
    {
        /// <summary>
        /// The fixture is kept for its raw table queries, while the session gives access to every
        /// data manager.
        /// </summary>
        readonly TestDatabase fixture;
        readonly Session session;

        public ItemAndTaxTests(TestDatabase fixture)
        {
            this.fixture = fixture;
            session = fixture.Session;
        }

        /// <summary>
        /// Saves a minimal item of the given type and category and asserts that the save succeeded.
        /// Callers pass a new, unsaved ItemCategory, so SaveItem is expected to accept one.
        /// </summary>
        Item NewItem(string code, Definition.ItemType type, ItemCategory category)
        {
            Item item = new Item();
            item.Code = code;
            item.Description = code + " item";
            item.ItemType = session.DefinitionDataManager.ReadDefinition(type);
            item.ItemCategory = category;
            item.UnitPrice = 12.50m;
            item.Quantity = 2.5;
            Assert.True(session.ItemDataManager.SaveItem(item));
            return item;
        }

        [Fact]
        public void SavesAndReadsItems()
        {
            ItemDataManager items = session.ItemDataManager;
            ItemCategory category = new ItemCategory();
            category.Description = "Parts";
            // The category is saved first so that the item refers to a row with a real ID, which
            // the read-back can compare.
            Assert.True(session.ItemCategoryDataManager.SaveItemCategory(category));
            Item item = new Item();
            item.Code = "BOLT";
            item.Description = "Bolt";
            item.ItemType = session.DefinitionDataManager.ReadDefinition(Definition.ItemType.Inventory);
            item.ItemCategory = category;
            item.UnitPrice = 1.25m;
            item.Quantity = 40.5;
            item.IsTaxable = true;
            item.CustomInfo.CustomText1 = "steel";
            Assert.True(items.SaveItem(item));
            // A successful save assigns IDs to both the item and its CustomInfo and clears
            // IsDirty.
            Assert.NotEqual(0, item.ID);
            Assert.NotEqual(0, item.CustomInfo.ID);
            Assert.False(item.IsDirty);

            Item read = items.ReadItem(item.ID);
            Assert.Equal("BOLT", read.Code);
            Assert.Equal(1.25m, read.UnitPrice);
            Assert.Equal(40.5, read.Quantity);
            Assert.True(read.IsTaxable);
            // The item type comes back as the full definition, whose short description for
            // Inventory is INV.
            Assert.Equal("INV", read.ItemType.ShortDescription);
            Assert.Equal(category.ID, read.ItemCategory.ID);
            Assert.Equal("steel", read.CustomInfo.CustomText1);
            Assert.False(read.IsDirty);
            Assert.Equal(item.ID, items.ReadItem("BOLT").ID);
            // An unknown code gives an empty item with ID 0 rather than null, so callers test the
            // ID.
            Assert.Equal(0, items.ReadItem("NOSUCHCODE").ID);
            Assert.Contains(items.ReadItems(), i => i.ID == item.ID);
            Assert.Equal("BOLT", items.ReadItemDictionary()[item.ID].Code);
            Assert.Contains(items.ReadItems(Definition.ItemType.Inventory), i => i.ID == item.ID);
            Assert.DoesNotContain(items.ReadItems(Definition.ItemType.Time), i => i.ID == item.ID);
            Assert.Equal(new[] { item.ID }, items.ReadItemsByCategory(category.ID).Select(i => i.ID));
            // The date overloads return dictionaries keyed by item ID. A date of yesterday
            // includes an item saved today, a date two days ahead excludes it, and the typed
            // overload also filters by item type.
            Assert.True(items.ReadItems(DateTime.Today.AddDays(-1)).ContainsKey(item.ID));
            Assert.False(items.ReadItems(DateTime.Today.AddDays(2)).ContainsKey(item.ID));
            Assert.True(items.ReadItems(Definition.ItemType.Inventory, DateTime.Today.AddDays(-1)).ContainsKey(item.ID));
            Assert.False(items.ReadItems(Definition.ItemType.Time, DateTime.Today.AddDays(-1)).ContainsKey(item.ID));
            Assert.False(items.ReadItems(Definition.ItemType.Inventory, DateTime.Today.AddDays(2)).ContainsKey(item.ID));
            // Changed since: inclusive bound for all items, strict bound for one type.
            Assert.True(items.ReadItems(read.LastUpdated).ContainsKey(item.ID));
            Assert.False(items.ReadItems(Definition.ItemType.Inventory, read.LastUpdated).ContainsKey(item.ID));

            // Saving the read copy stores the changed price and the changed custom text together.
            read.UnitPrice = 1.5m;
            read.CustomInfo.CustomText1 = "brass";
            Assert.True(items.SaveItem(read));
            Item changed = items.ReadItem(item.ID);
            Assert.Equal(1.5m, changed.UnitPrice);
            Assert.Equal("brass", changed.CustomInfo.CustomText1);

            // The custom info ID is captured before deletion so that its row can be checked
            // afterwards.
            int customInfoID = changed.CustomInfo.ID;
            changed.MarkedForDeletion = true;
            Assert.True(items.SaveItem(changed));
            // Deleting the item also removes its CustomInfo row, and both deletions are written to
            // the log.
            Assert.Equal(0, items.ReadItem(item.ID).ID);
            Assert.Equal(0, fixture.Count("CustomInfo", "ID", customInfoID));
            Assert.True(fixture.Logged("Item", item.ID));
            Assert.True(fixture.Logged("CustomInfo", customInfoID));
        }

        [Fact]
        public void ItemIsDirtyThroughItsCustomInfoAndAFailedSaveRollsBack()
        {
            Item item = NewItem("DIRTY", Definition.ItemType.NonInventory, new ItemCategory());
            // Assigning the value the item already holds is expected to leave IsDirty false.
            item.UnitPrice = 12.50m;
            Assert.False(item.IsDirty);
            // A change inside CustomInfo alone is enough to mark the item dirty, and the next save
            // clears the flag.
            item.CustomInfo.CustomText2 = "x";
            Assert.True(item.IsDirty);
            Assert.True(session.ItemDataManager.SaveItem(item));
            Assert.False(item.IsDirty);
            Assert.Equal("x", session.ItemDataManager.ReadItem(item.ID).CustomInfo.CustomText2);

            // A failed item insert rolls back the custom info saved before it.
            object customInfos = fixture.Scalar("SELECT COUNT(*) FROM CustomInfo");
            Item invalid = new Item();
            // A null Description makes the item insert fail, while its CustomInfo has text that
            // would be written before the item.
            invalid.Description = null;
            invalid.ItemType = item.ItemType;
            invalid.CustomInfo.CustomText1 = "lost";
            Assert.False(session.ItemDataManager.SaveItem(invalid));
            Assert.Equal(customInfos, fixture.Scalar("SELECT COUNT(*) FROM CustomInfo"));
        }

        [Fact]
        public void SavesAndReadsItemCategories()
        {
            ItemCategoryDataManager categories = session.ItemCategoryDataManager;
            ItemCategory category = new ItemCategory();
            category.Code = "SVC";
            category.Description = "Services";
            Assert.True(categories.SaveItemCategory(category));
            Assert.NotEqual(0, category.ID);

            ItemCategory read = categories.ReadItemCategory(category.ID);
            Assert.Equal("SVC", read.Code);
            Assert.Equal("Services", read.Description);
            // A new category reads back as active even though the test never sets IsActive.
            Assert.True(read.IsActive);
            Assert.Contains(categories.ReadItemCategories(), c => c.ID == category.ID);
            Assert.Equal("SVC", categories.ReadItemCategoryDictionary()[category.ID].Code);

            // Saving a cleared IsActive keeps the category readable by ID, unlike the deletion
            // that follows.
            read.IsActive = false;
            Assert.True(categories.SaveItemCategory(read));
            Assert.False(categories.ReadItemCategory(category.ID).IsActive);

            read.MarkedForDeletion = true;
            Assert.True(categories.SaveItemCategory(read));
            Assert.Equal(0, categories.ReadItemCategory(category.ID).ID);
            Assert.True(fixture.Logged("ItemCategory", category.ID));
        }

        [Fact]
        public void SavesItemGroupsWithTheirEntries()
        {
            ItemGroupDataManager groups = session.ItemGroupDataManager;
            // Two saved items give the group entries real items to point at.
            Item first = NewItem("G1", Definition.ItemType.Time, new ItemCategory());
            Item second = NewItem("G2", Definition.ItemType.Time, new ItemCategory());
            ItemGroup group = new ItemGroup();
            group.Code = "KIT";
            group.Description = "Kit";
            ItemGroupEntry entry = new ItemGroupEntry();
            entry.Item = first;
            group.ItemGroupEntries.Add(entry);
            // Saving the group also inserts its entries, giving each one an ID and setting its
            // ItemGroupID back-reference.
            Assert.True(groups.SaveItemGroup(group));
            Assert.NotEqual(0, entry.ID);
            Assert.Equal(group.ID, entry.ItemGroupID);

            ItemGroup read = groups.ReadItemGroup(group.ID);
            Assert.Equal("KIT", read.Code);
            Assert.Equal(new[] { first.ID }, read.ItemGroupEntries.Select(e => e.Item.ID));
            Assert.Single(groups.ReadItemGroups().Single(g => g.ID == group.ID).ItemGroupEntries);
            Assert.Single(groups.ReadItemGroupDictionary()[group.ID].ItemGroupEntries);

            read.Description = "Big kit";
            // One save both re-points the existing entry and inserts a new one. Ordered by ID, the
            // original entry now holds the second item and the added entry holds the first.
            read.ItemGroupEntries[0].Item = second;
            ItemGroupEntry added = new ItemGroupEntry();
            added.Item = first;
            read.ItemGroupEntries.Add(added);
            Assert.True(groups.SaveItemGroup(read));
            read = groups.ReadItemGroup(group.ID);
            Assert.Equal("Big kit", read.Description);
            Assert.Equal(new[] { second.ID, first.ID }, read.ItemGroupEntries.OrderBy(e => e.ID).Select(e => e.Item.ID));

            read.MarkedForDeletion = true;
            Assert.True(groups.SaveItemGroup(read));
            Assert.Equal(0, groups.ReadItemGroup(group.ID).ID);
            // Deleting the group removes both entry rows, so the sum of their two counts must be
            // 0.
            Assert.Equal(0, fixture.Count("ItemGroupEntry", "ID", entry.ID) + fixture.Count("ItemGroupEntry", "ID", added.ID));
            Assert.True(fixture.Logged("ItemGroup", group.ID));
            Assert.True(fixture.Logged("ItemGroupEntry", added.ID));
        }

        [Fact]
        public void SavesAndReadsItemPriceLevels()
        {
            ItemPriceLevelDataManager levels = session.ItemPriceLevelDataManager;
            ItemPriceLevel level = new ItemPriceLevel();
            level.Code = "VIP";
            level.Description = "Preferred";
            // Discount is a double and is expected back exactly, first as 0.15 and then as 0.2.
            level.Discount = 0.15;
            Assert.True(levels.SaveItemPriceLevel(level));

            ItemPriceLevel read = levels.ReadItemPriceLevel(level.ID);
            Assert.Equal("VIP", read.Code);
            Assert.Equal(0.15, read.Discount);
            Assert.Contains(levels.ReadItemPriceLevels(), l => l.ID == level.ID);
            Assert.Equal("Preferred", levels.ReadItemPriceLevelDictionary()[level.ID].Description);

            read.Discount = 0.2;
            Assert.True(levels.SaveItemPriceLevel(read));
            Assert.Equal(0.2, levels.ReadItemPriceLevel(level.ID).Discount);

            read.MarkedForDeletion = true;
            Assert.True(levels.SaveItemPriceLevel(read));
            Assert.Equal(0, levels.ReadItemPriceLevel(level.ID).ID);
            Assert.True(fixture.Logged("ItemPriceLevel", level.ID));
        }

        /// <summary>
        /// Each rate becomes one entry, with effective dates a year apart starting on 1 January
        /// 2020, because Count is read before each Add. For example, rates 0.05 and 0.06 get
        /// 2020-01-01 and 2021-01-01.
        /// </summary>
        SalesTax NewSalesTax(string code, params double[] rates)
        {
            SalesTax tax = new SalesTax();
            tax.Code = code;
            tax.Description = code + " tax";
            foreach (double rate in rates)
            {
                SalesTaxEntry entry = new SalesTaxEntry();
                entry.TaxRate = rate;
                entry.EffectiveDate = new DateTime(2020, 1, 1).AddYears(tax.SalesTaxEntries.Count);
                tax.SalesTaxEntries.Add(entry);
            }
            Assert.True(session.SalesTaxDataManager.SaveSalesTax(tax));
            return tax;
        }

        [Fact]
        public void SavesSalesTaxesWithTheirEntries()
        {
            SalesTaxDataManager taxes = session.SalesTaxDataManager;
            SalesTax tax = NewSalesTax("STATE", 0.05, 0.06);
            // Saving the tax sets every entry's SalesTaxID to the new parent ID.
            Assert.All(tax.SalesTaxEntries, e => Assert.Equal(tax.ID, e.SalesTaxID));

            SalesTax read = taxes.ReadSalesTax(tax.ID);
            Assert.Equal("STATE", read.Code);
            Assert.Equal(new[] { 0.05, 0.06 }, read.SalesTaxEntries.OrderBy(e => e.ID).Select(e => e.TaxRate));
            Assert.Equal(new DateTime(2021, 1, 1), read.SalesTaxEntries.Max(e => e.EffectiveDate));
            Assert.Equal(2, taxes.ReadSalesTaxes().Single(t => t.ID == tax.ID).SalesTaxEntries.Count);
            Assert.Equal(2, taxes.ReadSalesTaxDictionary()[tax.ID].SalesTaxEntries.Count);

            // One save updates the rate of the first entry, deletes the last entry, which is
            // flagged for deletion, and stores the parent's IsActive change. This leaves a single
            // entry at 0.055.
            SalesTaxEntry first = read.SalesTaxEntries.OrderBy(e => e.ID).First();
            first.TaxRate = 0.055;
            read.SalesTaxEntries.OrderBy(e => e.ID).Last().MarkedForDeletion = true;
            read.IsActive = false;
            Assert.True(taxes.SaveSalesTax(read));
            read = taxes.ReadSalesTax(tax.ID);
            Assert.False(read.IsActive);
            Assert.Equal(0.055, read.SalesTaxEntries.Single().TaxRate);

            read.MarkedForDeletion = true;
            Assert.True(taxes.SaveSalesTax(read));
            Assert.Equal(0, taxes.ReadSalesTax(tax.ID).ID);
            // Deleting the tax removes its remaining entry row, and both the tax and that entry
            // are logged.
            Assert.Equal(0, fixture.Count("SalesTaxEntry", "ID", first.ID));
            Assert.True(fixture.Logged("SalesTax", tax.ID));
            Assert.True(fixture.Logged("SalesTaxEntry", first.ID));
        }

        [Fact]
        public void SavesSalesTaxGroupsWithTheirEntries()
        {
            SalesTaxGroupDataManager groups = session.SalesTaxGroupDataManager;
            SalesTax state = NewSalesTax("ST", 0.05);
            SalesTax city = NewSalesTax("CITY", 0.01);
            SalesTaxGroup group = new SalesTaxGroup();
            group.Code = "LOCAL";
            group.Description = "Local";
            SalesTaxGroupEntry entry = new SalesTaxGroupEntry();
            entry.SalesTax = state;
            group.SalesTaxGroupEntries.Add(entry);
            Assert.True(groups.SaveSalesTaxGroup(group));
            // Saving the group sets the SalesTaxGroupID back-reference on its entry.
            Assert.Equal(group.ID, entry.SalesTaxGroupID);

            SalesTaxGroup read = groups.ReadSalesTaxGroup(group.ID);
            Assert.Equal("Local", read.Description);
            Assert.Equal(new[] { state.ID }, read.SalesTaxGroupEntries.Select(e => e.SalesTax.ID));
            // Reading by code also loads the entries, and an unknown code gives ID 0 rather than
            // null.
            SalesTaxGroup byCode = groups.ReadSalesTaxGroup("LOCAL");
            Assert.Equal(group.ID, byCode.ID);
            Assert.Single(byCode.SalesTaxGroupEntries);
            Assert.Equal(0, groups.ReadSalesTaxGroup("NOSUCHCODE").ID);
            Assert.Single(groups.ReadSalesTaxGroups().Single(g => g.ID == group.ID).SalesTaxGroupEntries);
            Assert.Single(groups.ReadSalesTaxGroupDictionary()[group.ID].SalesTaxGroupEntries);

            // Re-pointing the entry to another tax is stored by saving the group.
            read.SalesTaxGroupEntries[0].SalesTax = city;
            Assert.True(groups.SaveSalesTaxGroup(read));
            Assert.Equal(city.ID, groups.ReadSalesTaxGroup(group.ID).SalesTaxGroupEntries.Single().SalesTax.ID);

            read.MarkedForDeletion = true;
            Assert.True(groups.SaveSalesTaxGroup(read));
            Assert.Equal(0, groups.ReadSalesTaxGroup(group.ID).ID);
            // Deleting the group removes and logs its entries but leaves the referenced sales tax
            // in place.
            Assert.Equal(0, fixture.Count("SalesTaxGroupEntry", "ID", entry.ID));
            Assert.True(fixture.Logged("SalesTaxGroup", group.ID));
            Assert.True(fixture.Logged("SalesTaxGroupEntry", entry.ID));
            Assert.Equal(city.ID, session.SalesTaxDataManager.ReadSalesTax(city.ID).ID);
        }
    }
}
