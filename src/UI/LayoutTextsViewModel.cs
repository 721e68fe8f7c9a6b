/*
 * Edits the texts of one layout in a grid with one row per TextId and one column per language. The
 * constructor flattens the LayoutText records into a DataTable behind DataView, and the commands
 * add, delete, export and import rows through that table. RefreshLayoutTexts maps the rows back
 * onto the records, creating missing ones and flagging ones that are gone or blank. Respond lets
 * the view model serve as message box content that reports false on Yes while a base-language text
 * is empty.
 */
using ClosedXML.Excel;
using Microsoft.Win32;
using ObneVia.Models.Torlano;
using ObneVia.UI.Contracts;
using ObneVia.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ObneVia.UI
{
    public class LayoutTextsViewModel : ViewModelBase, IMessageBoxCommandResponder
    {
        private DataView _dataView;
        private ICommand _deleteRowCommand;
        private ICommand _addRowCommand;
        private ICommand _exportCommand;
        private ICommand _importCommand;
        private List<LayoutText> _layoutTexts;
        /// <summary>
        /// Highest TextId seen so far; each new grid row takes the next number.
        /// </summary>
        private int _lastTempTextId;
        /// <summary>
        /// Starts at 0 and counts down, so records created by RefreshLayoutTexts get ids -1, -2 and
        /// so on.
        /// </summary>
        private int _lastId;
        private int _layoutId;

        public DataView DataView
        {
            get { return _dataView; }
            set
            {
                _dataView = value;
                RaisePropertyChanged(nameof(DataView));
            }
        }

        public int TextSelectedIndex { get; set; }

        public ICommand DeleteRowCommand
        {
            get
            {
                return _deleteRowCommand ?? (_deleteRowCommand = new DelegateCommand(HandleDeleteRow));
            }
        }

        private void HandleDeleteRow(object obj)
        {
            // TextSelectedIndex counts in the grid's sorted view, and -1 means no row is selected.
            if (TextSelectedIndex >= 0)
                DataView.Table.Rows.Remove(DataView[TextSelectedIndex].Row);
        }

        public ICommand AddRowCommand
        {
            get
            {
                return _addRowCommand ?? (_addRowCommand = new DelegateCommand(HandleAddRow));
            }
        }

        private void HandleAddRow(object obj)
        {
            // If the largest existing TextId is 7, the first added row gets id 8 and the next one
            // gets 9.
            _lastTempTextId = _lastTempTextId + 1;
            // Row values are the id and the base text, then an empty string for each language
            // other than "de-AT", in the order the constructor adds them.
            List<object> newRowValues = new List<object>() { _lastTempTextId, "" };

            foreach (var language in Language.Languages)
            {
                if (language.Code == "de-AT")
                    continue;

                newRowValues.Add("");
            }

            DataView.Table.Rows.Add(newRowValues.ToArray());
        }

        public ICommand ExportCommand
        {
            get
            {
                return _exportCommand ?? (_exportCommand = new DelegateCommand(HandleExport));
            }
        }

        private void HandleExport(object obj)
        {
            SaveFileDialog dialog = new SaveFileDialog() { Filter = "Excel|*.xlsx" };
            if (!dialog.ShowDialog().GetValueOrDefault())
                return;

            var filePath = dialog.FileName;

            var wb = new XLWorkbook();

            IXLWorksheet ws = wb.AddWorksheet("LAYOUT_TEXTS");

            // Row 1 holds the language codes. Grid row i goes to sheet row i+2, with item j in
            // column j, so the id column is left out and the base text lands in column 1.
            for (int i = 0; i < Language.Languages.Count; i++)
            {
                ws.Cell(1, i + 1).Value = Language.Languages[i].Code;
            }

            for (int i = 0; i < DataView.Table.Rows.Count; i++)
            {
                var row = DataView.Table.Rows[i];

                var items = row.ItemArray;

                for (int j = 1; j < items.Length; j++)
                {
                    ws.Cell(i+2, j).Value = items[j] as string;
                }
            }

            wb.SaveAs(filePath);
        }

        public ICommand ImportCommand
        {
            get
            {
                return _importCommand ?? (_importCommand = new DelegateCommand(HandleImport));
            }
        }

        private void HandleImport(object obj)
        {
            OpenFileDialog dialog = new OpenFileDialog() { Filter = "Excel|*.xlsx" };
            if (!dialog.ShowDialog().GetValueOrDefault())
                return;

            var filePath = dialog.FileName;

            var wb = new XLWorkbook(filePath);
            var ws = wb.Worksheet(1);

            var firstRow = ws.Rows().First();

            var lookup = new Dictionary<string, List<string>>();
            // Every non-empty row is read, including the header row. Column 1 is the key, and
            // columns 2 onward give one value per language after the first.
            foreach (var row in ws.Rows().ToList().Where(r => !r.IsEmpty()))
            {
                var values = new List<string>();
                for (int i = 1; i < Language.Languages.Count; i++)
                {
                    // First throws when header cell i holds no known language code, which aborts
                    // the import.
                    var lang = Language.Languages.First(l => l.Code == firstRow.Cell(i).GetValue<string>());

                    values.Add(row.Cell(i + 1).GetValue<string>());
                }
                // The key is the base-language text in column 1; of rows sharing one, the last wins.
                lookup[row.Cell(1).GetValue<string>()] = values;
            }

            for (int i = 0; i < DataView.Table.Rows.Count; i++)
            {
                var row = DataView.Table.Rows[i];

                var items = row.ItemArray;

                var germanText = items[1] as string;

                // Grid rows are matched by their base-language text; rows with no match keep their
                // translations.
                var otherLanguages = lookup.FirstOrDefault(d => d.Key == germanText);

                if (otherLanguages.Value == null)
                    continue;

                // Grid column j takes lookup value j-2, so grid column 2 gets the sheet's column
                // 2.
                for (int j = 2; j < items.Length; j++)
                {
                    row.SetField(j, otherLanguages.Value[j - 2]);
                }
            }
        }

        public string Name { get; set; }

        public LayoutTextsViewModel(IEnumerable<LayoutText> texts, int layoutId)
        {
            _layoutTexts = texts.ToList();
            // Starts from the largest existing TextId, deleted records included, or from 0 for an
            // empty list.
            _lastTempTextId = _layoutTexts.Any() ? _layoutTexts.Max(t => t.TextId) : 0;
            _layoutId = layoutId;
            _dataView = new DataView();
            var table = new DataTable("texts");
            // Columns are added without a type, so DataTable stores every value as a string;
            // RefreshLayoutTexts relies on this when it parses the id.
            table.Columns.Add("id");

            // Only non-deleted records decide which TextIds become rows; the per-language lookups
            // below then search all records.
            var textsByTextId = _layoutTexts.Where(lt => lt.DeletedFlag == 0)
                .GroupBy(lt => lt.TextId, lt => lt.Text, (key, g) => new { TextId = key, Texts = g.ToList() });

            foreach (var language in Language.Languages)
            {
                table.Columns.Add(language.Code);
            }

            foreach (var result in textsByTextId)
            {
                // The base-language text (LanguageId 1) fills the first language column. The loop
                // below skips "de-AT", so a row has exactly one value per column only when exactly
                // one language has that code. A missing record gives an empty cell.
                var germanText = _layoutTexts.FirstOrDefault(lt => lt.TextId == result.TextId && lt.LanguageId == 1)?.Text ?? "";
                var newRowValues = new List<object>() { result.TextId, germanText };

                foreach (var language in Language.Languages)
                {
                    if (language.Code == "de-AT")
                        continue;

                    var text = _layoutTexts.FirstOrDefault(lt => lt.TextId == result.TextId && lt.LanguageId == language.Id)?.Text ?? "";

                    newRowValues.Add(text);
                }

                table.Rows.Add(newRowValues.ToArray());
            }

            DataView.Table = table;
        }

        public IEnumerable<LayoutText> RefreshLayoutTexts()
        {
            // Works on a copy of the records, so new ones can be added while existing ones are
            // updated in place.
            var result = _layoutTexts.ToList();
            var textIds = new List<int>();
            for (int i = 0; i < DataView.Table.Rows.Count; i++)
            {
                var row = DataView.Table.Rows[i];

                var items = row.ItemArray;
                // The id cell holds a string, such as "8", because the column has no type.
                int layoutTextId = int.Parse(items[0] as string);
                textIds.Add(layoutTextId);
                var lText = _layoutTexts.FirstOrDefault(lt => lt.TextId == layoutTextId && lt.LanguageId == 1);

                if(lText == null)
                {
                    _lastId--;
                    lText = new LayoutText { Id = _lastId, LanguageId = 1, LayoutId = _layoutId, TextId = layoutTextId};
                    result.Add(lText);
                }

                lText.Text = items[1] as string;
                // A text in the grid is live again; the loop below flags it if it is blank.
                lText.DeletedFlag = 0;

                // Starts at 1, treating Languages[0] as the base language already written from
                // column 1; language j reads column j+1.
                for (int j = 1; j < Language.Languages.Count; j++)
                {
                    var language = Language.Languages[j];

                    if (language.Code == "de-AT")
                        continue;

                    var lTextOther = _layoutTexts.FirstOrDefault(lt => lt.TextId == layoutTextId && lt.LanguageId == language.Id);

                    if (lTextOther == null)
                    {
                        _lastId--;
                        lTextOther = new LayoutText { Id = _lastId, TextId = lText.TextId, LanguageId = language.Id, LayoutId = lText.LayoutId };
                        result.Add(lTextOther);
                    }

                    lTextOther.Text = items.GetValue(j + 1) as string;
                    lTextOther.DeletedFlag = 0;
                }
            }

            // Records whose TextId is no longer in the grid, or whose text is blank, are flagged
            // as deleted rather than removed. For example, deleting the row with id 8 leaves its
            // records in the list with DeletedFlag 1.
            foreach (var item in result)
            {
                if (!textIds.Contains(item.TextId))
                    item.DeletedFlag = 1;

                if (string.IsNullOrWhiteSpace(item.Text))
                    item.DeletedFlag = 1;
            }

            // The returned list replaces the stored one, so later calls reuse the same records,
            // including those created with negative ids.
            _layoutTexts = result;

            return _layoutTexts;
        }

        /// <summary>
        /// On Yes (the Ok button), returns false after reporting the first row whose base-language text is blank.
        /// Any other result returns true unchecked.
        /// </summary>
        public bool Respond(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Yes)
            {
                for (int i = 0; i < DataView.Table.Rows.Count; i++)
                {
                    var row = DataView.Table.Rows[i];

                    var items = row.ItemArray;

                    var germanText = items.GetValue(1) as string;

                    if (string.IsNullOrWhiteSpace(germanText))
                    {
                        var lang = Language.Languages.First(l => l.Id == 1);
                        var message = $"Der Text für die Sprache '{lang.Name}' in Zeile {i+1} muss ausgefüllt werden!";
                        InteractionService.ShowErrorMessageBox(new TorlanoError(message));
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
