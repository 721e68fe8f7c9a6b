/*
 * Checks the main view model against the server that the shared Torlano collection fixture starts.
 * It covers report types built with group and icon, filtering by name or code, and loading a
 * selected type's layouts and templates. Each test awaits Loading after construction and again
 * after selecting a type, before reading any results.
 */
using System.Linq;
using System.Threading.Tasks;
using combit.Reporting;
using Xunit;

namespace ObneVia.Tests
{
    [Collection("Torlano")]
    public class MainViewModelTests
    {
        [Fact]
        public async Task ReportTypesAreBuiltFromTheServersWithGroupAndIcon()
        {
            var viewModel = new MainViewModel();
            await viewModel.Loading;

            // All four server types arrive. Type 1 becomes a list project with print type 'L',
            // business types 28 and 29, group Planung and a planning icon.
            Assert.Equal(4, viewModel.ReportTypes.Count());
            var cateringPlan = viewModel.ReportTypes.Single(t => t.Id == 1);
            Assert.Equal(new object[] { "CPLAN", "Speiseplan", LlProject.List, 'L' }, new object[] { cateringPlan.Code, cateringPlan.Name, cateringPlan.ProjectType, cateringPlan.PrintType });
            Assert.Equal(new[] { 28, 29 }, cateringPlan.BusinessTypes.Select(b => b.Id));
            Assert.Equal("Planung", cateringPlan.Group);
            Assert.EndsWith("category_planing_green_25.png", cateringPlan.Icon);
            var label = viewModel.ReportTypes.Single(t => t.Id == 4);
            // Type 4 is a label project in group Produkte.
            Assert.Equal(new object[] { LlProject.Label, "Produkte" }, new object[] { label.ProjectType, label.Group });
        }

        [Fact]
        public async Task FilterNarrowsTypesByNameOrCode()
        {
            var viewModel = new MainViewModel();
            await viewModel.Loading;

            // Matching ignores case: "cplan" finds type 1, whose code is CPLAN, and also type 2;
            // "Produkt" finds only type 4.
            viewModel.Filter = "cplan";
            Assert.Equal(new[] { 1, 2 }, viewModel.ReportTypes.Select(t => t.Id));
            viewModel.Filter = "Produkt";
            Assert.Equal(new[] { 4 }, viewModel.ReportTypes.Select(t => t.Id));
            // An empty filter shows all four types again.
            viewModel.Filter = "";
            Assert.Equal(4, viewModel.ReportTypes.Count());
        }

        [Fact]
        public async Task SelectingATypeLoadsItsLayoutsAndTemplates()
        {
            var viewModel = new MainViewModel();
            await viewModel.Loading;

            // Selecting a type starts a new load, so Loading is awaited again before Reports and
            // Templates are read.
            viewModel.SelectedReportType = viewModel.ReportTypes.Single(t => t.Id == 3);
            await viewModel.Loading;

            Assert.Equal(new[] { "Rechnung Standard" }, viewModel.Reports.Select(r => r.Name));
            Assert.Equal(new[] { "Vorlage Rechnung" }, viewModel.Templates.Select(r => r.Name));
        }
    }
}
