/*
 * Drives the layout window. At construction it loads the report types from the server through
 * LayoutManager, and Filter narrows them into ReportTypes. Choosing a type reloads that type's
 * layouts and templates, and the commands create, design, rename, edit the texts of or delete a
 * layout. Each command returns at once when nothing is selected. A layout that is created or
 * loaded is always saved or cancelled afterwards. Design copies the layout file into a temporary
 * .lst file that the ListLabel designer edits. ClientEnvironment supplies the session and base URL
 * for every server call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using combit.Reporting;
using ObneVia.Business;
using ObneVia.Models;
using ObneVia.UI;
using ObneVia.Utils;

namespace ObneVia
{
    /// <summary>
    /// The main window: the report types grouped by category, the selected type's layouts and
    /// templates, and the jobs on them.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        private readonly LayoutManager _layoutManager = new LayoutManager();
        /// <summary>
        /// Holds the complete, unfiltered list. ApplyFilter rebuilds ReportTypes from it each time,
        /// so it must never be filtered itself. It starts empty, so filtering before the first load
        /// shows no types.
        /// </summary>
        private List<ReportType> _allReportTypes = new List<ReportType>();
        private IEnumerable<ReportType> _reportTypes;
        private string _filter;
        private ReportType _selectedReportType;
        private IEnumerable<Report> _reports;
        private IEnumerable<Report> _templates;
        private ICommand _newCommand;
        private ICommand _designCommand;
        private ICommand _settingsCommand;
        private ICommand _textsCommand;
        private ICommand _deleteCommand;

        public MainViewModel()
        {
            // The constructor returns at the first await of the load. The types arrive later, and
            // Loading can be awaited for them.
            Load(LoadReportTypesAsync);
        }

        public string Title => "ObneVia - Drucklayouts";

        /// <summary>
        /// The load that was started last.
        /// </summary>
        public Task Loading { get; private set; }

        public IEnumerable<ReportType> ReportTypes
        {
            get => _reportTypes;
            private set
            {
                _reportTypes = value;
                RaisePropertyChanged(nameof(ReportTypes));
            }
        }

        /// <summary>
        /// Narrows the report types to those whose name or code contains it.
        /// </summary>
        public string Filter
        {
            get => _filter;
            set
            {
                _filter = value;
                RaisePropertyChanged(nameof(Filter));
                // The filter is reapplied on every change, always to the full list, so clearing it
                // brings every type back.
                ApplyFilter();
            }
        }

        public ReportType SelectedReportType
        {
            get => _selectedReportType;
            set
            {
                // Setting the same type again, as a binding may do, skips the server round trip.
                // Setting null still runs a load, which clears both lists.
                if (_selectedReportType == value)
                    return;
                _selectedReportType = value;
                RaisePropertyChanged(nameof(SelectedReportType));
                Load(LoadReportsAsync);
            }
        }

        public IEnumerable<Report> Reports
        {
            get => _reports;
            private set
            {
                _reports = value;
                RaisePropertyChanged(nameof(Reports));
            }
        }

        public IEnumerable<Report> Templates
        {
            get => _templates;
            private set
            {
                _templates = value;
                RaisePropertyChanged(nameof(Templates));
            }
        }

        public Report SelectedReport { get; set; }

        public Report SelectedTemplate { get; set; }

        /// <summary>
        /// Each command is created once, on first access, and cached. No canExecute is passed, so
        /// CanExecute is always true; the handlers check the selection themselves.
        /// </summary>
        public ICommand NewCommand => _newCommand ?? (_newCommand = new DelegateCommand(HandleNew));

        public ICommand DesignCommand => _designCommand ?? (_designCommand = new DelegateCommand(HandleDesign));

        public ICommand SettingsCommand => _settingsCommand ?? (_settingsCommand = new DelegateCommand(HandleSettings));

        public ICommand TextsCommand => _textsCommand ?? (_textsCommand = new DelegateCommand(HandleTexts));

        public ICommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new DelegateCommand(HandleDelete));

        /// <summary>
        /// Runs a load; its errors reach the App's dispatcher handler.
        /// </summary>
        private async void Load(Func<Task> load)
        {
            // Loading is assigned before awaiting, so it already refers to the running load. A
            // later call replaces it without stopping the earlier load.
            Loading = load();
            await Loading;
        }

        private async Task LoadReportTypesAsync()
        {
            var types = await _layoutManager.LoadReportTypesAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl);
            // ElementTypes is a comma-separated list of business type ids. For example, "3,7"
            // gives two business types, and the first one alone decides Group and Icon. An empty
            // ElementTypes splits into one empty entry, which int.Parse rejects with an exception.
            _allReportTypes = types.Select(type =>
            {
                var businessTypes = type.ElementTypes.Split(',').Select(id => BusinessTypeCreator.CreateBusinessType(int.Parse(id))).ToList();
                var reportType = new ReportType
                {
                    Id = type.Id,
                    Code = type.Code,
                    Name = type.Description,
                    ProjectType = (LlProject)type.ProjectType,
                    PrintType = type.PrintType,
                    Group = businessTypes.First().BusinessCategory.Name,
                    Icon = businessTypes.First().BusinessCategory.Icon
                };
                reportType.BusinessTypes.AddRange(businessTypes);
                return reportType;
            }).ToList();
            // Reapplies the current filter to the new list, so text typed during the load still
            // counts.
            ApplyFilter();
        }

        private void ApplyFilter()
        {
            // A null or empty filter keeps every type. Otherwise the match is a case-insensitive
            // substring of Name or Code, so "rech" matches the code "RECH01".
            ReportTypes = _allReportTypes.Where(t => string.IsNullOrEmpty(Filter)
                                                     || t.Name.Contains(Filter, StringComparison.CurrentCultureIgnoreCase)
                                                     || t.Code.Contains(Filter, StringComparison.CurrentCultureIgnoreCase)).ToList();
        }

        private async Task LoadReportsAsync()
        {
            // Reads the selection once, so both queries use the same type even if the selection
            // changes while they are awaited. A null type clears both lists.
            var type = SelectedReportType;
            Reports = type == null ? null : await _layoutManager.LoadReportsAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, type);
            // Templates are requested only after the layouts have arrived; the two requests never
            // overlap.
            Templates = type == null ? null : await _layoutManager.LoadTemplatesAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, type);
        }

        private async void HandleNew(object obj)
        {
            if (SelectedReportType == null)
                return;

            var reportName = new ReportNameViewModel();
            // Only a Yes result continues. Cancelling here leaves nothing open on the server.
            if (InteractionService.ShowRequestBox("Neues Layout", reportName, MessageBoxType.OkCancel) != MessageBoxResult.Yes)
                return;

            // The new layout is created on the server before the designer opens. DesignAsync then
            // saves it or cancels it.
            var report = await _layoutManager.CreateReportAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, SelectedReportType);
            report.Name = reportName.Name;
            Report template = null;
            // Without a selected template, the template stays null and the designer starts from an
            // empty file. With one, only the loaded template's FileLink is used, so its handle can
            // be closed at once.
            if (SelectedTemplate != null)
            {
                // Loading opens the template under a handle of its own, which is closed again.
                template = await _layoutManager.LoadReportAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, SelectedTemplate);
                await _layoutManager.CancelReportAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, template);
            }
            await DesignAsync(report, template);
        }

        private async void HandleDesign(object obj)
        {
            if (SelectedReport == null)
                return;

            var report = await _layoutManager.LoadReportAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, SelectedReport);
            // The loaded layout is both the target and the file source, so the designer opens its
            // current file.
            await DesignAsync(report, report);
        }

        /// <summary>
        /// Opens the designer on the file of fileSource (on a new file where it has none) with the
        /// type's designer data, then saves the open report with that file or cancels it.
        /// </summary>
        private async Task DesignAsync(Report report, Report fileSource)
        {
            // The designer data comes from the currently selected type, not from the report's own
            // type.
            var type = SelectedReportType;
            // A fresh Guid gives each design session its own temporary file name.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lst");
            // Without a FileLink nothing is downloaded, so the file does not exist yet and the
            // designer starts a new layout under that name.
            if (fileSource?.FileLink != null)
            {
                await _layoutManager.LoadReportFileAsync(ClientEnvironment.BaseUrl, fileSource, file);
            }

            string data;
            // The branches are checked in this order. A type that has both a catering plan and a
            // catering plan order business type takes the first branch. Only that branch passes
            // the sample-data zip flag.
            if (type.BusinessTypes.Any(b => b.Id == (int)BusinessTypeEnum.CateringPlan || b.Id == (int)BusinessTypeEnum.CateringPlanTemplate))
                data = await _layoutManager.LoadCateringPlandDataAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, type.Id, ClientEnvironment.IsSampleDataZip);
            else if (type.BusinessTypes.Any(b => b.Id == (int)BusinessTypeEnum.CateringPlanOrder))
                data = await _layoutManager.LoadCateringPlandOrderDisplayDataAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, type.Id);
            else
                data = await _layoutManager.LoadPrintDataAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, type.Id);

            // Design runs the designer and returns when it is closed, so the temporary file holds
            // the edited layout when the save question is asked. The using block then disposes the
            // ListLabel instance.
            using (var listLabel = new ListLabel { DataSource = data, AutoProjectType = type.ProjectType, AutoProjectFile = file })
            {
                listLabel.Design();
            }

            // Yes uploads the temporary file with the layout. Any other answer cancels, which
            // releases the server handle opened by the create or load call.
            if (InteractionService.ShowMessageBox("Layout speichern", "Sollen die Änderungen am Layout gespeichert werden?", MessageBoxType.Question) == MessageBoxResult.Yes)
                await _layoutManager.SaveReportAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, file, report);
            else
                await _layoutManager.CancelReportAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, report);

            // Reloads the lists, so a new layout or a changed one appears at once.
            await LoadReportsAsync();
        }

        private async void HandleSettings(object obj)
        {
            if (SelectedReport == null)
                return;

            var settings = new ReportSettingsViewModel { Name = SelectedReport.Name };
            // First throws if no output format setting matches the report's current OutputFormat.
            settings.OutputFormatSetting = settings.OutputFormatSettings.First(s => s.OutputFormat == SelectedReport.OutputFormat);
            if (InteractionService.ShowRequestBox("Einstellungen", settings, MessageBoxType.OkCancel) != MessageBoxResult.Yes)
                return;

            // The layout is loaded only after the dialog is confirmed, so cancelling the dialog
            // opens no handle. The save passes a null file, so only the name and output format
            // change.
            var report = await _layoutManager.LoadReportAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, SelectedReport);
            report.Name = settings.Name;
            report.OutputFormat = settings.OutputFormatSetting.OutputFormat;
            await _layoutManager.SaveReportAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, null, report);
            await LoadReportsAsync();
        }

        private async void HandleTexts(object obj)
        {
            if (SelectedReport == null)
                return;

            var report = await _layoutManager.LoadReportAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, SelectedReport);
            // The dialog edits the texts of the freshly loaded copy. RefreshLayoutTexts then
            // supplies the list that is saved.
            var texts = new LayoutTextsViewModel(report.Texts, report.Id);
            if (InteractionService.ShowRequestBox("Texte", texts, MessageBoxType.OkCancel) == MessageBoxResult.Yes)
            {
                report.Texts = texts.RefreshLayoutTexts().ToList();
                await _layoutManager.SaveReportAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, null, report);
            }
            else
            {
                // Cancelling still has to release the handle opened by the load.
                await _layoutManager.CancelReportAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, report);
            }
        }

        private async void HandleDelete(object obj)
        {
            if (SelectedReport == null)
                return;

            // The question names the layout; any answer other than Yes keeps it.
            if (InteractionService.ShowMessageBox("Layout löschen", $"Soll das Layout '{SelectedReport.Name}' gelöscht werden?", MessageBoxType.Question) != MessageBoxResult.Yes)
                return;

            await _layoutManager.DeleteReportAsync(ClientEnvironment.Session, ClientEnvironment.BaseUrl, SelectedReport);
            // Reloads the lists so the deleted layout disappears from them.
            await LoadReportsAsync();
        }
    }
}
