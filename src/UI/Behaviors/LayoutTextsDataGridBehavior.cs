/*
 * Sizes and labels the columns a DataGrid generates from its items. As each column is generated,
 * the handler gives it and every existing column the same fixed width. It hides a column named
 * "id" and replaces language-code headers with language names.
 */
using ObneVia.UI.Base.Behaviors;
using ObneVia.Utils;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Language = ObneVia.Utils.Language;

namespace ObneVia.UI.Behaviors;

public class LayoutTextsDataGridBehavior : FrameworkElementBehaviorBase<DataGrid>
{
    protected override void Setup()
    {
        AssociatedObject.AutoGeneratingColumn += OnAutoGeneratingColumn;
    }

    private void OnAutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
    {
        var columnWidth = 200;
        // Equal widths are shared out only once the grid already holds at least two columns;
        // otherwise every column gets 200.
        if (AssociatedObject.Columns.Count - 1 > 0)
        {
            // Division binds before the subtraction: ActualWidth 900.5 with 3 columns gives 900 /
            // 3 - 1 = 299.
            columnWidth = (int)AssociatedObject.ActualWidth / AssociatedObject.Columns.Count - 1;
            foreach (var column in AssociatedObject.Columns)
            {
                column.MaxWidth = columnWidth;
                column.MinWidth = columnWidth;
            }
        }

        e.Column.MaxWidth = columnWidth;
        e.Column.MinWidth = columnWidth;
        if (e.PropertyName == "id")
        {
            e.Column.Visibility = Visibility.Collapsed;
            return;
        }

        // Headers such as a language code become that language's name; a property with no match,
        // or a blank name, keeps its default header.
        var languageName = Language.Languages.FirstOrDefault(l => l.Code == e.PropertyName)?.Name;
        if (!string.IsNullOrWhiteSpace(languageName))
            e.Column.Header = languageName;
    }

    protected override void Cleanup()
    {
        AssociatedObject.AutoGeneratingColumn -= OnAutoGeneratingColumn;
    }
}
