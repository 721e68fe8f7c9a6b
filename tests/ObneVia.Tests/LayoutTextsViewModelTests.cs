/*
 * Exercises the layout-text grid over five fixed texts for layout 9. Texts become one row per text
 * key, with a column per language. Added, edited and removed rows turn back into texts. Deletion
 * follows the selection in the sorted view, and Respond closes only once every base text is
 * filled.
 */
using System.Linq;
using ObneVia.Models.Torlano;
using ObneVia.UI;
using Xunit;

namespace ObneVia.Tests
{
    public class LayoutTextsViewModelTests
    {
        private static LayoutTextsViewModel CreateViewModel()
        {
            // Texts 4 and 5 carry DeletedFlag 1, so key 3 gets no row and key 1 gets no it-IT cell
            // from them; the grid starts with the two live keys 1 and 2.
            return new LayoutTextsViewModel(new[]
            {
                new LayoutText { Id = 1, TextId = 1, LanguageId = 1, LayoutId = 9, Text = "Rechnung" },
                new LayoutText { Id = 2, TextId = 1, LanguageId = 3, LayoutId = 9, Text = "Invoice" },
                new LayoutText { Id = 3, TextId = 2, LanguageId = 4, LayoutId = 9, Text = "Somma" },
                new LayoutText { Id = 4, TextId = 3, LanguageId = 1, LayoutId = 9, Text = "Alt", DeletedFlag = 1 },
                new LayoutText { Id = 5, TextId = 1, LanguageId = 4, LayoutId = 9, Text = "", DeletedFlag = 1 }
            }, 9);
        }

        [Fact]
        public void GridHasARowPerTextKeyWithBaseLanguageFirstAndNoDeletedTexts()
        {
            var table = CreateViewModel().DataView.Table;

            // LanguageId 1, 3 and 4 land in de-AT, en-GB and it-IT, as rows 0 and 1 show; fr-Fr is
            // a column even though no text uses it.
            Assert.Equal(new[] { "id", "de-AT", "en-GB", "it-IT", "fr-Fr" }, table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { "1", "Rechnung", "Invoice", "", "" }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { "2", "", "", "Somma", "" }, table.Rows[1].ItemArray);
            Assert.Equal(2, table.Rows.Count);
        }

        [Fact]
        public void AddedRowsAndEditsBecomeTextsAndRemovedOrBlankOnesAreFlaggedDeleted()
        {
            var viewModel = CreateViewModel();
            var rows = viewModel.DataView.Table.Rows;
            // Each added row takes a new key: the first is 4, not 3, so the deleted key 3 stays
            // taken, and the second is 5.
            viewModel.AddRowCommand.Execute(null);
            viewModel.AddRowCommand.Execute(null);
            Assert.Equal(new object[] { "4", "5" }, rows.Cast<System.Data.DataRow>().Skip(2).Select(r => r[0]));
            // Row 2 is key 4 and column 1 is de-AT; row 0, column 3 is the it-IT cell of key 1;
            // removing row 1 drops key 2.
            rows[2][1] = "Datum";
            rows[0][3] = "Fattura";
            rows.RemoveAt(1);

            // The result holds every text, live or not: removed keys come back with DeletedFlag 1
            // instead of disappearing.
            var texts = viewModel.RefreshLayoutTexts().ToList();

            var kept = texts.Where(t => t.DeletedFlag == 0).ToList();
            Assert.Equal(new[] { "Rechnung", "Invoice", "Fattura", "Datum" }, kept.Select(t => t.Text));
            var added = kept.Single(t => t.Text == "Datum");
            // A new text gets a negative Id, its row's key 4, language 1 from the de-AT column and
            // the grid's layout 9.
            Assert.True(added.Id < 0);
            Assert.Equal(new[] { 4, 1, 9 }, new[] { added.TextId, added.LanguageId, added.LayoutId });
            // Ids stay unique across kept, new and deleted texts alike.
            Assert.Equal(texts.Count, texts.Select(t => t.Id).Distinct().Count());
            Assert.Equal(1, texts.Single(t => t.Text == "Somma").DeletedFlag);
            // Key 5 was added but left blank, so it yields no live text.
            Assert.DoesNotContain(texts, t => t.TextId == 5 && t.DeletedFlag == 0);
        }

        [Fact]
        public void DeleteRemovesTheRowSelectedInTheSortedGridAndNothingWithoutASelection()
        {
            var viewModel = CreateViewModel();
            // A descending sort puts key 2 first, so index 0 refers to key 2 in the view and not
            // to table row 0; deleting it leaves only key 1.
            viewModel.DataView.Sort = "id DESC";
            viewModel.TextSelectedIndex = 0;

            viewModel.DeleteRowCommand.Execute(null);
            Assert.Equal("1", viewModel.DataView.Table.Rows.Cast<System.Data.DataRow>().Single()[0]);

            // An index of -1 means no selection, and the command then removes nothing.
            viewModel.TextSelectedIndex = -1;
            viewModel.DeleteRowCommand.Execute(null);
            Assert.Single(viewModel.DataView.Table.Rows);
        }

        [Fact]
        public void RespondClosesWhenEveryBaseTextIsFilled()
        {
            var viewModel = CreateViewModel();
            // Rows[1] is key 2, whose de-AT cell is empty in the fixture; once it is filled, no
            // base text is blank and Respond(Yes) returns true.
            viewModel.DataView.Table.Rows[1][1] = "Summe";

            Assert.True(viewModel.Respond(MessageBoxResult.Yes));
        }
    }
}
