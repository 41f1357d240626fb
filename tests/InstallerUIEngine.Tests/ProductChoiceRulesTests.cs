/*
 * The rules the product choice rests on: which products start checked, the batch checkboxes,
 * parents and children, the order and state of the items, and the list page's layout.
 */
using System.Collections.Generic;
using System.Linq;
using InstallerUIEngine.Properties;
using InstallerWPFUI;
using Xunit;

namespace InstallerUIEngine.Tests
{
    /// <summary>
    /// Builds the product-choice pages directly through their controllers from DxProduct arrays,
    /// then reads back checks, order, enabled state and layout. Product makes a product whose name
    /// is also its display name, with a sort index and optional flags. Cards builds the cards page
    /// with the demo and source options, and Checked joins the name of every checked item in
    /// display order so that each assertion compares a single string.
    /// </summary>
    public class ProductChoiceRulesTests
    {
        static DxProduct Product(string name, bool registered, int sortIndex, bool uncheckedByDefault = false, bool disabled = false, bool installed = false)
        {
            // registered, disabled and uncheckedByDefault go through the constructor; SortIndex
            // and IsInstalled are set afterwards.
            return new DxProduct(name, name, null, registered, disabled, null, uncheckedByDefault) { SortIndex = sortIndex, IsInstalled = installed };
        }

        static ChooseProductsCardsViewModel Cards(bool isInstalled, bool isCanModify, bool isTrial, params DxProduct[] products)
        {
            // The three flags go on in this order: installed, can-modify, trial.
            return new ChooseProductsCardsViewModelController(new TestPopup()).GetViewModel(products,
                DevExpressProductsSample.GetDemosSources(true, false), isInstalled, isCanModify, isTrial);
        }

        static string Checked(ChooseProductsViewModel page)
        {
            // Taking ProductItemViewBase picks up the advanced options as well, which is why
            // "Demos" appears in the expected strings.
            return string.Join(",", page.Products.OfType<ProductItemViewBase>().Where(p => p.IsChecked).Select(p => p.Name));
        }

        /// <summary>
        /// Plain install checks every enabled product, Off included, but not the unregistered
        /// Trial; trial mode drops Off and Demos; modify checks only the installed Old and Demos;
        /// the combined modify checks all enabled ones. Disabled Locked is never checked.
        /// </summary>
        [Theory]
        [InlineData("install", "Reg,Off,Old,Demos")]
        [InlineData("trial", "Reg,Trial,Old")]
        [InlineData("modify", "Old,Demos")]
        [InlineData("combined modify", "Reg,Trial,Old,Demos")]
        [InlineData("trial of unchecked products only", "Off")]
        public void DefaultChecks_FollowTheInstallMode(string mode, string expected)
        {
            DxProduct[] products = {
                Product("Reg", true, 1), Product("Trial", false, 2), Product("Off", true, 3, uncheckedByDefault: true),
                Product("Old", true, 4, installed: true), Product("Locked", true, 5, disabled: true) };
            ChooseProductsCardsViewModel page;
            if (mode == "install") page = Cards(false, true, false, products);
            else if (mode == "trial") page = Cards(false, true, true, products);
            else if (mode == "modify") page = Cards(true, true, false, products);
            else if (mode == "combined modify") page = Cards(true, false, false, products);
            else page = Cards(false, true, true, products[2], products[4]);

            Assert.Equal(expected, Checked(page));
        }

        [Fact]
        public void Items_AreSortedWithUnindexedLast_AndDisabledOnesExplainWhy()
        {
            // A sort index of 0 goes last: the expected order is Early (10), Late (30), Unknown
            // (40), NoIndex (0). Unknown has no registered value and is expected to read as trial.
            var page = Cards(true, false, false, Product("NoIndex", true, 0), Product("Late", true, 30, installed: true), Product("Early", true, 10),
                new DxProduct("Unknown", "Unknown", null, null, false, null) { SortIndex = 40 });

            var items = page.Products.OfType<ProductItemView>().ToList();
            Assert.Equal(new[] { "Early", "Late", "Unknown", "NoIndex" }, items.Select(p => p.Name));
            Assert.True(items[2].IsTrial && items[2].IsShowTrial && !items[3].IsTrial);
            // Late is installed, and on this installed, non-modifiable page it is disabled with
            // the already-installed hint.
            Assert.False(items[1].IsEnabled);
            Assert.Equal(Resources.pageChooserWebInstallAlreadyInstalledHint, items[1].DisabledMessage);
            Assert.True(items[0].IsEnabled);
            Assert.Null(items[0].DisabledMessage);
            Assert.True(page.IsOnlyInstalledChecked == false && page.IsAnyChecked);
        }

        [Fact]
        public void BatchCheckboxes_CheckAndClearTheirGroup()
        {
            DxProduct suite = Product("Suite", true, 1);
            suite.Childs = new[] { "Child" };
            // Suite is registered, and its child is the unregistered Child.
            var page = Cards(false, true, false, suite, Product("Child", false, 2), Product("Reg", true, 3), Product("Trial", false, 4));
            // Child starts unchecked despite its checked parent, as trial items start unchecked
            // here.
            Assert.Equal("Suite,Reg,Demos", Checked(page));
            Assert.True(page.HasTrialAndRegistered && page.Products.OfType<ProductItemView>().Single(p => p.Name == "Trial").IsShowTrial);
            Assert.True(page.IsCheckedRegistered);
            Assert.False(page.IsCheckedTrial);

            page.IsCheckedTrial = true;
            Assert.Equal("Suite,Child,Reg,Trial,Demos", Checked(page));
            // Clearing the registered group also clears Child through Suite, so the trial group no
            // longer reads fully checked.
            page.IsCheckedRegistered = false;
            Assert.Equal("Trial,Demos", Checked(page));
            Assert.False(page.IsCheckedTrial);
            page.IsCheckedTrial = false;
            Assert.Equal("Demos", Checked(page));
            // Demos alone is not enough for Next.
            Assert.False(page.NextCommand.CanExecute(null));

            page.IsCheckedRegistered = true;
            // Checking the registered group brings Child back through Suite.
            Assert.Equal("Suite,Child,Reg,Demos", Checked(page));
            page.FindAdvancedOptionProduct("Demos").IsChecked = false;
            ProductsSet set = page.GetProductsSet();
            // With Demos cleared, the set lists products in display order and no advanced options.
            Assert.Equal(new[] { "Suite", "Child", "Reg" }, set.Products);
            Assert.Empty(set.AdvancedOptions);
        }

        [Fact]
        public void Children_FollowTheirParents_WhileAnotherParentKeepsThem()
        {
            DxProduct first = Product("First", true, 1), second = Product("Second", true, 2);
            first.Childs = second.Childs = new[] { "Shared" };
            var page = Cards(false, true, false, first, second, Product("Shared", true, 3));
            var items = page.Products.OfType<ProductItemView>().ToDictionary(p => p.Name);

            // Shared stays checked while either parent is checked, is cleared when both are, and
            // comes back with either one.
            items["First"].IsChecked = false;
            Assert.True(items["Shared"].IsChecked);
            items["Second"].IsChecked = false;
            Assert.False(items["Shared"].IsChecked);
            Assert.False(page.IsCheckedRegistered);
            items["First"].IsChecked = true;
            Assert.True(items["Shared"].IsChecked);
        }

        /// <summary>
        /// The product list path's test: the list shows only to a logged-in user, so it is built
        /// here through its controller.
        /// </summary>
        [Fact]
        public void List_DropsSuitesAndPlacesGroupsWithSpacers()
        {
            DxProduct suite = Product("Suite", true, 5);
            suite.IsSuite = true;
            suite.Childs = new[] { "P11" };
            var products = new List<DxProduct> { suite, new DxProduct("P11", "Two" + System.Environment.NewLine + "Lines", null, true, false, null) { SortIndex = 11 } };
            foreach (int sortIndex in new[] { 21, 22, 23, 31 })
                products.Add(Product("P" + sortIndex, true, sortIndex));

            ChooseProductsListViewModel page = new ChooseProductsListViewModelController().GetViewModel(products.ToArray(),
                DevExpressProductsSample.GetDemosSources(true, true), false, true);

            // The newline in the display name is expected to become a single space.
            Assert.Equal("Two Lines", ((ProductItemView)page.Products[0]).DisplayName);
            // Suite is dropped from the list. The groups 11, 21–23 and 31 sit in column 0 with
            // spacer rows 1 and 5 between them, Demos and Sources fill column 1, and the spacers
            // come last in the sequence.
            Assert.Equal(new[] { "P11:0,0", "P21:2,0", "P22:3,0", "P23:4,0", "P31:6,0", "Demos:0,1", "Sources:1,1", "-:1,0", "-:5,0" },
                page.ProductsPositioned.Select(p => (p.Item is ProductItemViewBase ? ((ProductItemViewBase)p.Item).Name : "-")
                    + ":" + p.Position.RowIndex + "," + p.Position.ColumnIndex));
        }
    }
}
