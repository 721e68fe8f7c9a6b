/*
 * Talks to a report server over HTTP to manage report layouts: it lists report types, layouts and
 * templates, loads or creates a layout for editing, saves, cancels and deletes it, downloads its
 * design file, and fetches data sets as text. Most calls post a form with an "action" field,
 * usually with a session, to baseUrl + "/report", and turn a non-success status into an exception
 * built by TorlanoError.CreateException. Load and create answer with a handle, a semicolon and
 * header XML. The handle is kept on the Report and sent back by save and cancel. Saving flattens
 * the Report back into a Layout, can first upload the edited design file, and stores the returned
 * upload id in the posted layout. The server stores the output format one higher than
 * OutputFormatType, and the mapping helper and save keep that offset in step.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using combit.Reporting;
using ObneVia.Models;
using ObneVia.Models.Torlano;
using ObneVia.Utils;
using ObneVia.Utils.Xml;
using NLog;
using LogLevel = NLog.LogLevel;

namespace ObneVia.Business
{
    /// <summary>
    /// Holds no state besides the shared static logger. Each call creates and disposes its own
    /// HttpClient, so the session and base URL are passed in on every call.
    /// </summary>
    public class LayoutManager
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Posts get_types with the session and parses the root of the XML reply as a datastore of
        /// report types. A failed status throws instead of returning an empty list, so an empty
        /// result means the reply held no entries.
        /// </summary>
        public async Task<IEnumerable<Models.Torlano.ReportType>> LoadReportTypesAsync(string session, string baseUrl)
        {
            var layoutTypes = new List<Models.Torlano.ReportType>();

            using (var httpClient = new HttpClient(ProxyServerSettings.CreateHttpClientHandler()))
            {
                var content = new FormUrlEncodedContent(
                    new[]
                    {
                        new KeyValuePair<string, string>("action", "get_types"),
                        new KeyValuePair<string, string>("session", session),
                    });

                var response = await httpClient.PostAsync(new Uri($"{baseUrl}/report"), content);

                if (response.IsSuccessStatusCode)
                {
                    // A malformed body makes XDocument.Parse throw an XmlException, which is not
                    // caught here.
                    var doc = XDocument.Parse(await response.Content.ReadAsStringAsync()).Root;
                    var reportTypes = TorlanoXmlParser.ParseDatastore<Models.Torlano.ReportType>(doc, true);
                    layoutTypes.AddRange(reportTypes);
                }
                else
                {
                    // The message is the numeric status code followed by the reason phrase in
                    // parentheses, for example 404 (Not Found). The other methods here build their
                    // status errors in the same format.
                    throw TorlanoError.CreateException($"{(int) response.StatusCode} ({response.ReasonPhrase})");
                }
            }

            return layoutTypes;
        }

        /// <summary>
        /// Static and session-free: it posts get_version to ClientEnvironment.BaseUrl rather than
        /// to a passed base URL, and returns the raw response body as the version string without
        /// parsing it.
        /// </summary>
        public static async Task<string> GetVersionAsync()
        {
            using (var httpClient = new HttpClient(ProxyServerSettings.CreateHttpClientHandler()))
            {
                var content = new FormUrlEncodedContent(
                    new[]
                    {
                        new KeyValuePair<string, string>("action", "get_version"),
                    });

                var response = await httpClient.PostAsync(new Uri($"{ClientEnvironment.BaseUrl}/report"), content);

                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadAsStringAsync();
                }
                else
                {
                    throw TorlanoError.CreateException($"{(int) response.StatusCode} ({response.ReasonPhrase})");
                }
            }
        }

        /// <summary>
        /// Lists the saved layouts of one report type by posting get_layouts with the type id,
        /// formatted with the invariant culture. Each parsed layout becomes a Report with only id,
        /// name, creation data, version and output format set. Variables, tables and the handle are
        /// not filled here and come from LoadReportAsync.
        /// </summary>
        public async Task<IEnumerable<Report>> LoadReportsAsync(string session, string baseUrl, Models.ReportType type)
        {
            var reports = new List<Report>();

            using (var httpClient = new HttpClient())
            {
                var content = new FormUrlEncodedContent(
                    new[]
                    {
                        new KeyValuePair<string, string>("action", "get_layouts"),
                        new KeyValuePair<string, string>("session", session),
                        new KeyValuePair<string, string>("type", type.Id.ToString(CultureInfo.InvariantCulture)),
                    });

                var response = await httpClient.PostAsync(new Uri($"{baseUrl}/report"), content);

                if (response.IsSuccessStatusCode)
                {
                    var doc = XDocument.Parse(await response.Content.ReadAsStringAsync()).Root;
                    var layouts = TorlanoXmlParser.ParseDatastore<Layout>(doc, true);

                    foreach (var layout in layouts)
                    {
                        // In this list view CreationUser is taken from the layout's ChangeUser
                        // field.
                        var report = new Report
                        {
                                Id = layout.Id,
                                Name = layout.Name,
                                CreationDateTime = layout.CreationDate,
                                CreationUser = layout.ChangeUser,
                                Version = layout.Version
                        };
                        // Uses the same minus-one mapping as a full load, so the list and the
                        // opened report agree on the format.
                        SetReportOutputFormatFromLayout(layout, report);
                        reports.Add(report);
                    }
                }
                else
                {
                    throw TorlanoError.CreateException($"{(int) response.StatusCode} ({response.ReasonPhrase})");
                }
            }

            return reports;
        }

        /// <summary>
        /// Follows the same flow as LoadReportsAsync but sends action get_templates and passes
        /// false instead of true as the parser's second argument. The resulting Reports have the
        /// same shape.
        /// </summary>
        public async Task<IEnumerable<Report>> LoadTemplatesAsync(string session, string baseUrl, Models.ReportType type)
        {
            var reports = new List<Report>();

            using (var httpClient = new HttpClient())
            {
                var content = new FormUrlEncodedContent(
                    new[]
                    {
                        new KeyValuePair<string, string>("action", "get_templates"),
                        new KeyValuePair<string, string>("session", session),
                        new KeyValuePair<string, string>("type", type.Id.ToString(CultureInfo.InvariantCulture)),
                    });

                var response = await httpClient.PostAsync(new Uri($"{baseUrl}/report"), content);

                if (response.IsSuccessStatusCode)
                {
                    var xElement = XDocument.Parse(await response.Content.ReadAsStringAsync()).Root;
                    var layouts = TorlanoXmlParser.ParseDatastore<Layout>(xElement, false);

                    foreach (var layout in layouts)
                    {
                        var report = new Report
                        {
                                Id = layout.Id,
                                Name = layout.Name,
                                CreationDateTime = layout.CreationDate,
                                CreationUser = layout.ChangeUser,
                                Version = layout.Version
                        };
                        SetReportOutputFormatFromLayout(layout, report);
                        reports.Add(report);
                    }
                }
                else
                {
                    throw TorlanoError.CreateException($"{(int) response.StatusCode} ({response.ReasonPhrase})");
                }
            }

            return reports;
        }

        /// <summary>
        /// Maps the server's integer to OutputFormatType: 0 becomes Pdf, and any other value n
        /// becomes enum value n - 1, so a stored 3 gives enum value 2. SaveReportAsync adds 1 back,
        /// so a non-zero stored value comes out unchanged after a load and save.
        /// </summary>
        private static void SetReportOutputFormatFromLayout(Layout layout, Report report)
        {
            if (layout.OutputFormat == 0)
            {
                report.OutputFormat = OutputFormatType.Pdf;
            }
            else
            {
                report.OutputFormat = (OutputFormatType) (layout.OutputFormat - 1);
            }
        }

        /// <summary>
        /// Opens a layout for editing by posting layout_load with the report id. The reply is
        /// either an error text starting with '%' or a handle, a semicolon and XML. The result is a
        /// new Report; the passed report only supplies its id.
        /// </summary>
        public async Task<Report> LoadReportAsync(string session, string baseUrl, Report report)
        {
            using (var httpClient = new HttpClient(ProxyServerSettings.CreateHttpClientHandler()))
            {
                var content = new FormUrlEncodedContent(
                    new[]
                    {
                        new KeyValuePair<string, string>("action", "layout_load"),
                        new KeyValuePair<string, string>("session", session),
                        new KeyValuePair<string, string>("id", report.Id.ToString(CultureInfo.InvariantCulture)),
                    });

                var response = await httpClient.PostAsync(new Uri($"{baseUrl}/report"), content);

                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();

                    // Substring(1, Length - 2) drops the first and last character of the reply, so
                    // %abc% yields the message abc.
                    if (result.StartsWith("%"))
                    {
                        throw TorlanoError.CreateException(result.Substring(1, result.Length - 2));
                    }

                    var loadedReport = new Report();

                    // Only the first semicolon splits the reply, so semicolons inside the XML stay
                    // part of it. For the reply 7f;<root/> the handle is 7f and <root/> is parsed.
                    // An index of 0 (empty handle) or -1 (no semicolon) falls through to the bare
                    // exception below.
                    var headerSeperatorIndex = result.IndexOf(";", StringComparison.Ordinal);
                    if (headerSeperatorIndex > 0)
                    {
                        var handle = result.Substring(0, headerSeperatorIndex);
                        var doc = XDocument.Parse(result.Substring(headerSeperatorIndex + 1));

                        loadedReport.Handle = handle;
                        // Parses the header element into a Layout tied to this handle. Its data,
                        // relation, sort order and text lists feed the loops below.
                        var layout = TorlanoXmlParser.ParseBusiness<Layout>(doc.Root, handle, "header", true);
                        loadedReport.Id = layout.Id;
                        loadedReport.Name = layout.Name;
                        loadedReport.FileLink = layout.Link;
                        loadedReport.ChangeUser = layout.ChangeUser;
                        loadedReport.ChangeDate = layout.ChangeDate;
                        loadedReport.CreationUser = layout.CreationUser;
                        loadedReport.CreationDateTime = layout.CreationDate;
                        loadedReport.MasterTable = layout.MasterTable;
                        loadedReport.Version = layout.Version;
                        SetReportOutputFormatFromLayout(layout, loadedReport);


                        // Non-field data entries become report variables. A repeated name is
                        // skipped, so the first entry with that name decides the type and source.
                        // The integer data type is cast straight to LlFieldType.
                        foreach (var layoutData in layout.LayoutDataList.Where(ld => !ld.IsField))
                        {
                            if (loadedReport.Variables.FirstOrDefault(v => v.Name == layoutData.Name) == null)
                            {
                                loadedReport.Variables.Add(new ReportVariable
                                {
                                    Name = layoutData.Name,
                                    FieldType = (LlFieldType)layoutData.Datatype,
                                    Source = layoutData.Source
                                });
                            }
                        }


                        // Field entries are grouped into tables by the text before the first dot:
                        // Orders.Amount goes into table Orders, and a name with no dot becomes its
                        // own table name. Tables are created on first use, in the order their
                        // fields appear, and each field keeps its full dotted name.
                        foreach (var layoutData in layout.LayoutDataList.Where(ld => ld.IsField))
                        {
                            var tableName = layoutData.Name.Split('.').FirstOrDefault();

                            var table = loadedReport.Tables.FirstOrDefault(t => t.Name == tableName);
                            if (table == null)
                            {
                                table = new ReportTable
                                {
                                        Name = tableName
                                };

                                loadedReport.Tables.Add(table);
                            }


                            // A field name already present in the same table is ignored, so the
                            // first entry wins.
                            if (table.Fields.FirstOrDefault(f => f.Name == layoutData.Name) == null)
                            {
                                table.Fields.Add(new ReportField
                                {
                                        Name = layoutData.Name,
                                        FieldType = (LlFieldType)layoutData.Datatype,
                                        Source = layoutData.Source
                                });
                            }
                        }

                        // Relations are copied as they are. The code does not check that the named
                        // tables exist and does not remove duplicates.
                        foreach (var layoutRelation in layout.LayoutRelationsList)
                        {
                            loadedReport.TableRelations.Add(new ReportTableRelation
                            {
                                    Name = layoutRelation.Name,
                                    PrimaryTable = layoutRelation.PrimaryTable,
                                    ForeignTable = layoutRelation.ForeignTable
                            });
                        }

                        // Sort orders attach only to tables already created from fields above. A
                        // sort order naming a table that has no fields is dropped by the
                        // null-conditional call.
                        foreach (var layoutSort in layout.LayoutSortOrdersList)
                        {
                            var table = loadedReport.Tables.FirstOrDefault(t => t.Name == layoutSort.TableName);

                            table?.SortOrders.Add(new ReportTableSortOrder
                            {
                                    Name = layoutSort.Name
                            });
                        }

                        // Texts are copied one to one, including entries whose DeletedFlag is set,
                        // so the deleted state reaches the next save.
                        foreach (var layoutText in layout.Texts)
                        {
                            loadedReport.Texts.Add(new LayoutText
                            {
                                    Id = layoutText.Id,
                                    TextId = layoutText.TextId,
                                    LanguageId = layoutText.LanguageId,
                                    Text = layoutText.Text,
                                    LayoutId = layoutText.LayoutId,
                                    DeletedFlag = layoutText.DeletedFlag
                            });
                        }

                        return loadedReport;
                    }

                    // Reached on a successful status whose body has no semicolon after position 0.
                    // The exception carries no message.
                    throw new Exception();
                }

                // The status error is thrown only for a non-success status; a successful status
                // with an unusable body ends at the bare exception above.
                throw TorlanoError.CreateException($"{(int) response.StatusCode} ({response.ReasonPhrase})");
            }
        }

        /// <summary>
        /// Creates a new layout of the given type through layout_new. It reads the same handle;xml
        /// reply as LoadReportAsync and builds the Report the same way. It differs in two points:
        /// ChangeDate is seeded from the creation date, and an error text is only looked for after
        /// the separator test fails.
        /// </summary>
        public async Task<Report> CreateReportAsync(string session, string baseUrl, Models.ReportType type)
        {
            using (var httpClient = new HttpClient(ProxyServerSettings.CreateHttpClientHandler()))
            {
                var content = new FormUrlEncodedContent(
                    new[]
                    {
                        new KeyValuePair<string, string>("action", "layout_new"),
                        new KeyValuePair<string, string>("session", session),
                        new KeyValuePair<string, string>("type", type.Id.ToString(CultureInfo.InvariantCulture)),
                    });

                var response = await httpClient.PostAsync(new Uri($"{baseUrl}/report"), content);

                if (response.IsSuccessStatusCode)
                {
                    var loadedReport = new Report();
                    var result = await response.Content.ReadAsStringAsync();

                    var headerSeperatorIndex = result.IndexOf(";", StringComparison.Ordinal);
                    if (headerSeperatorIndex > 0)
                    {
                        var handle = result.Substring(0, headerSeperatorIndex);
                        var doc = XDocument.Parse(result.Substring(headerSeperatorIndex + 1));

                        loadedReport.Handle = handle;
                        var layout = TorlanoXmlParser.ParseBusiness<Layout>(doc.Root, handle, "header", true);
                        loadedReport.Id = layout.Id;
                        loadedReport.Name = layout.Name;
                        loadedReport.MasterTable = layout.MasterTable;
                        loadedReport.FileLink = layout.Link;
                        loadedReport.CreationUser = layout.CreationUser;
                        loadedReport.CreationDateTime = layout.CreationDate;
                        loadedReport.ChangeDate = layout.CreationDate;
                        loadedReport.ChangeUser = layout.ChangeUser;
                        loadedReport.Version = layout.Version;
                        SetReportOutputFormatFromLayout(layout, loadedReport);

                        foreach (var layoutData in layout.LayoutDataList.Where(ld => !ld.IsField))
                        {
                            if (loadedReport.Variables.FirstOrDefault(v => v.Name == layoutData.Name) == null)
                            {
                                loadedReport.Variables.Add(new ReportVariable
                                {
                                    Name = layoutData.Name,
                                    FieldType = (LlFieldType) layoutData.Datatype,
                                    Source = layoutData.Source
                                });
                            }
                        }


                        foreach (var layoutData in layout.LayoutDataList.Where(ld => ld.IsField))
                        {
                            var tableName = layoutData.Name.Split('.').FirstOrDefault();

                            var table = loadedReport.Tables.FirstOrDefault(t => t.Name == tableName);
                            if (table == null)
                            {
                                table = new ReportTable
                                {
                                    Name = tableName
                                };

                                loadedReport.Tables.Add(table);
                            }


                            if (table.Fields.FirstOrDefault(f => f.Name == layoutData.Name) == null)
                            {
                                table.Fields.Add(new ReportField
                                {
                                    Name = layoutData.Name,
                                    FieldType = (LlFieldType) layoutData.Datatype,
                                    Source = layoutData.Source
                                });
                            }
                        }

                        foreach (var layoutRelation in layout.LayoutRelationsList)
                        {
                            loadedReport.TableRelations.Add(new ReportTableRelation
                            {
                                Name = layoutRelation.Name,
                                PrimaryTable = layoutRelation.PrimaryTable,
                                ForeignTable = layoutRelation.ForeignTable
                            });
                        }

                        foreach (var layoutSort in layout.LayoutSortOrdersList)
                        {
                            var table = loadedReport.Tables.FirstOrDefault(t => t.Name == layoutSort.TableName);

                            table?.SortOrders.Add(new ReportTableSortOrder
                            {
                                Name = layoutSort.Name
                            });
                        }

                        foreach (var layoutText in layout.Texts)
                        {
                            loadedReport.Texts.Add(new LayoutText
                            {
                                Id = layoutText.Id,
                                TextId = layoutText.TextId,
                                LanguageId = layoutText.LanguageId,
                                Text = layoutText.Text,
                                LayoutId = layoutText.LayoutId,
                                DeletedFlag = layoutText.DeletedFlag
                            });
                        }

                        return loadedReport;
                    }

                    // With no usable separator, a reply longer than two characters is treated as a
                    // wrapped error and loses its first and last characters. A reply of two
                    // characters or fewer ends in the bare exception below.
                    if (result.Length > 2)
                    {
                        throw TorlanoError.CreateException($"{result.Substring(1, result.Length - 2)}");
                    }

                    throw new Exception();
                }

                throw TorlanoError.CreateException($"{(int) response.StatusCode} ({response.ReasonPhrase})");
            }
        }

        /// <summary>
        /// Releases the handle obtained from load or create by posting layout_cancel. Nothing is
        /// read from a successful reply.
        /// </summary>
        public async Task CancelReportAsync(string session, string baseUrl, Report report)
        {
            using (var httpClient = new HttpClient(ProxyServerSettings.CreateHttpClientHandler()))
            {
                var content = new FormUrlEncodedContent(
                    new[]
                    {
                        new KeyValuePair<string, string>("action", "layout_cancel"),
                        new KeyValuePair<string, string>("session", session),
                        new KeyValuePair<string, string>("handle", report.Handle)
                    });

                // Adds charset=UTF-8 to the form's content type, which FormUrlEncodedContent does
                // not set by itself.
                content.Headers.ContentType.CharSet = "UTF-8";

                var response = await httpClient.PostAsync(new Uri($"{baseUrl}/report"), content);

                if (!response.IsSuccessStatusCode)
                {
                    throw TorlanoError.CreateException($"{(int) response.StatusCode} ({response.ReasonPhrase})");
                }
            }
        }

        /// <summary>
        /// Writes a Report back to the server under its handle. It first flattens the Report into a
        /// Layout with header values, variables, fields and texts; relations and sort orders are
        /// not carried over. If a file path is given, it finds the parameters the design file uses
        /// and uploads the file. Finally it posts the layout XML with action layout_save.
        /// </summary>
        public async Task SaveReportAsync(string session, string baseUrl, string filepath, Report report)
        {
            // OutputFormat is written plus one, the reverse of SetReportOutputFormatFromLayout:
            // enum value 2 is written as 3.
            var layout = new Layout
            {
                Id = report.Id,
                Name = report.Name,
                    CreationDate = report.CreationDateTime,
                    ChangeUser = report.ChangeUser,
                    CreationUser = report.CreationUser,
                    ChangeDate = report.ChangeDate,
                    Version = report.Version,
                    OutputFormat = (int) report.OutputFormat + 1,
            };

            // Variables are written with IsField false and fields with IsField true. On the next
            // load this flag splits them back into variables and tables.
            foreach (var variable in report.Variables)
            {
                var reportData = new LayoutData
                {
                        Datatype = (int) variable.FieldType,
                        Name = variable.Name,
                        IsField = false,
                        Source = variable.Source
                };

                layout.LayoutDataList.Add(reportData);
            }

            // Fields are taken from all tables in table order. Tables are not written themselves,
            // because a load rebuilds each table name from the dotted field name.
            foreach (var field in report.Tables.SelectMany(t => t.Fields))
            {
                layout.LayoutDataList.Add(new LayoutData
                {
                        Datatype = (int) field.FieldType,
                        Name = field.Name,
                        IsField = true,
                        Source = field.Source
                });
            }

            // Each text is tied to the layout's id, not to the LayoutId it was loaded with.
            foreach (var text in report.Texts)
            {
                layout.Texts.Add(new LayoutText
                {
                    Id = text.Id,
                    TextId = text.TextId,
                    LanguageId = text.LanguageId,
                    Text = text.Text,
                    LayoutId = layout.Id,
                    DeletedFlag = text.DeletedFlag
                });
            }

            // With no file path only the metadata is saved, and UploadId stays null.
            if (filepath != null)
            {
                // The List & Label engine reads the variable identifiers used in the design file.
                // It is disposed in finally even when reading the file throws.
                var listLabel = new ListLabel();
                string[] usedVariables;
                try
                {
                    usedVariables = listLabel.Core.LlGetUsedIdentifiers(filepath,
                        LlIdentifierType.Variables);
                }
                finally
                {
                    listLabel.Dispose();
                }
                // A variable counts as a used parameter when its upper-cased name is in the
                // identifier array, it is not a field, and its Source equals 2. The array's
                // Contains is case-sensitive, so the match depends on the upper-casing.
                var param = layout.LayoutDataList.Where(d =>
                    usedVariables.Contains(d.Name.ToUpper())
                    && !d.IsField &&
                    d.Source == 2);
                // Parameters get descending negative ids starting at -1, so three matches get -1,
                // -2 and -3. UsedParams is cleared first so only this save's matches are posted.
                var id = -1;
                layout.UsedParams.Clear();
                layout.UsedParams.AddRange(param
                    .Select(layoutData => new LayoutParam
                    {
                        Name = layoutData.Name,
                        Id = id--
                    })
                    .ToList());
                _logger.Log(LogLevel.Debug, "opening filestream");
                // FileMode.Open needs the file to exist. The stream stays open for the whole
                // upload.
                using (var fs = new FileStream(filepath, FileMode.Open))
                {
                    _logger.Log(LogLevel.Debug, "filestream opended");
                    try
                    {
                        // Upload throws when the HTTP status is not successful, so a failed upload
                        // ends the save.
                        layout.UploadId = Upload(baseUrl, fs, Path.GetFileName(filepath));
                    }
                    catch (Exception e)
                    {
                        // The upload error is logged and rethrown unchanged, so the layout XML is
                        // not posted after a failed upload.
                        _logger.Log(LogLevel.Error, e);
                        throw;
                    }
                }

                // The same fixed version goes on both the layout being posted and the caller's
                // Report, so the in-memory report matches what is sent. It is set only when a file
                // was uploaded.
                layout.Version = 28;
                report.Version = 28;
                _logger.Log(LogLevel.Debug, "upload complete");
            }
            else
            {
                layout.UploadId = null;
            }

            // Serialises the assembled layout into the string sent in the data form field.
            var data = TorlanoXmlWriter.WriteBusiness(layout);
            _logger.Log(LogLevel.Debug, "xml created");

            using (var httpClient = new HttpClient(ProxyServerSettings.CreateHttpClientHandler()))
            {
                var content = new FormUrlEncodedContent(
                        new[]
                        {
                            new KeyValuePair<string, string>("action", "layout_save"),
                            new KeyValuePair<string, string>("session", session),
                            new KeyValuePair<string, string>("handle", report.Handle),
                            new KeyValuePair<string, string>("data", data)
                        });

                // The data field carries XML that may hold non-ASCII text, so the UTF-8 charset is
                // declared here as well.
                content.Headers.ContentType.CharSet = "UTF-8";
                _logger.Log(LogLevel.Debug, "posting data");
                var response = await httpClient.PostAsync(new Uri($"{baseUrl}/report"), content);

                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    _logger.Log(LogLevel.Debug,result);

                    // Error replies use the same marker wrapping as the load call.
                    if (result.StartsWith("%"))
                    {
                        // The stripped message is logged and then thrown as a separate exception.
                        // A reply not starting with '%' counts as success, and its content is only
                        // logged.
                        _logger.Log(LogLevel.Error, TorlanoError.CreateException(result.Substring(1, result.Length - 2)));
                        throw TorlanoError.CreateException(result.Substring(1, result.Length - 2));
                    }
                }
                else
                {
                    throw TorlanoError.CreateException($"{(int) response.StatusCode} ({response.ReasonPhrase})");
                }
            }
        }

        /// <summary>
        /// Fetches the file that the report's FileLink names, resolved against the base URL.
        /// </summary>
        public async Task LoadReportFileAsync(string baseUrl, Report report, string filepath)
        {
            // Uses a GET instead of a form POST, and no session is sent with the request.
            using (var httpClient = new HttpClient(ProxyServerSettings.CreateHttpClientHandler()))
            {
                // The appended slash makes a relative FileLink resolve below the base path: base
                // .../app with link files/a.lst gives .../app/files/a.lst, while without the slash
                // the last segment app would be replaced. An absolute FileLink replaces the base
                // entirely.
                var response = await httpClient.GetAsync(new Uri(new Uri(baseUrl + "/"), report.FileLink));

                if (response.IsSuccessStatusCode)
                {
                    // The whole body is buffered in memory and then written over any existing file
                    // at filepath.
                    File.WriteAllBytes(filepath, await response.Content.ReadAsByteArrayAsync());
                    return;
                }

                throw TorlanoError.CreateException($"{(int) response.StatusCode} ({response.ReasonPhrase})");
            }
        }

        /// <summary>
        /// Deletes the layout by id with layout_delete. No handle is needed, and a successful reply
        /// body is ignored.
        /// </summary>
        public async Task DeleteReportAsync(string session, string baseUrl, Report report)
        {
            using (var httpClient = new HttpClient(ProxyServerSettings.CreateHttpClientHandler()))
            {
                var content = new FormUrlEncodedContent(
                    new[]
                    {
                        new KeyValuePair<string, string>("action", "layout_delete"),
                        new KeyValuePair<string, string>("session", session),
                        new KeyValuePair<string, string>("id", report.Id.ToString(CultureInfo.InvariantCulture)),
                    });

                var response = await httpClient.PostAsync(new Uri($"{baseUrl}/report"), content);

                if (!response.IsSuccessStatusCode)
                {
                    throw TorlanoError.CreateException($"{(int) response.StatusCode} ({response.ReasonPhrase})");
                }
            }
        }

        /// <summary>
        /// Fetches the data for one catering plan id as text. With zip true it sends cplan_zip and
        /// reads the first entry of the returned archive; otherwise it sends cplan_data and decodes
        /// the body directly. Both paths decode as UTF-8.
        /// </summary>
        public async Task<string> LoadCateringPlandDataAsync(string session, string baseUrl, int cateringPlanId, bool zip)
        {
            using (var httpClient = new HttpClient(ProxyServerSettings.CreateHttpClientHandler()))
            {
                var content = new FormUrlEncodedContent(
                    new[]
                    {
                        zip
                            ? new KeyValuePair<string, string>("action", "cplan_zip")
                            : new KeyValuePair<string, string>("action", "cplan_data"),
                        new KeyValuePair<string, string>("session", session),
                        new KeyValuePair<string, string>("id", cateringPlanId.ToString())
                    });

                var response = await httpClient.PostAsync(new Uri($"{baseUrl}/report"), content);

                if (response.IsSuccessStatusCode)
                {
                    var responseData = await response.Content.ReadAsByteArrayAsync();
                    string result = string.Empty;

                    if (zip)
                    {
                        var zipStream = new MemoryStream(responseData);
                        var zipArchive = new ZipArchive(zipStream, ZipArchiveMode.Read);
                        
                        // Only the first archive entry is read. First throws
                        // InvalidOperationException when the archive has no entries, and a body
                        // that is not a zip archive makes the ZipArchive constructor throw.
                        using (StreamReader sr = new StreamReader(zipArchive.Entries.First().Open(), Encoding.UTF8))
                        {
                            result = sr.ReadToEnd();
                        }
                    }
                    else
                    {
                        // Decodes the whole body as UTF-8 with no archive step.
                        result = Encoding.UTF8.GetString(responseData, 0, responseData.Length);
                    }

                    return result;
                }

                throw TorlanoError.CreateException($"{(int) response.StatusCode} ({response.ReasonPhrase})");
            }
        }

        /// <summary>
        /// Posts cplanordrd_data with the given report type id in the id field and returns the body
        /// decoded as UTF-8.
        /// </summary>
        public async Task<string> LoadCateringPlandOrderDisplayDataAsync(string session, string baseUrl, int reportTypeId)
        {
            using (var httpClient = new HttpClient(ProxyServerSettings.CreateHttpClientHandler()))
            {
                var content = new FormUrlEncodedContent(
                    new[]
                    {
                        new KeyValuePair<string, string>("action", "cplanordrd_data"),
                        new KeyValuePair<string, string>("session", session),
                        new KeyValuePair<string, string>("id", reportTypeId.ToString()),
                    });

                var response = await httpClient.PostAsync(new Uri($"{baseUrl}/report"), content);

                if (response.IsSuccessStatusCode)
                {
                    var responseData = await response.Content.ReadAsByteArrayAsync();
                    return Encoding.UTF8.GetString(responseData, 0, responseData.Length);
                }

                throw TorlanoError.CreateException($"{(int) response.StatusCode} ({response.ReasonPhrase})");
            }
        }

        /// <summary>
        /// Same pattern as the order display call, with action print_designer_data: the report type
        /// id goes in the id field and the UTF-8 body is returned as it is.
        /// </summary>
        public async Task<string> LoadPrintDataAsync(string session, string baseUrl, int reportTypeId)
        {
            using (var httpClient = new HttpClient(ProxyServerSettings.CreateHttpClientHandler()))
            {
                var content = new FormUrlEncodedContent(
                    new[]
                    {
                        new KeyValuePair<string, string>("action", "print_designer_data"),
                        new KeyValuePair<string, string>("session", session),
                        new KeyValuePair<string, string>("id", reportTypeId.ToString()),
                    });

                var response = await httpClient.PostAsync(new Uri($"{baseUrl}/report"), content);

                if (response.IsSuccessStatusCode)
                {
                    var responseData = await response.Content.ReadAsByteArrayAsync();
                    return Encoding.UTF8.GetString(responseData, 0, responseData.Length);
                }

                throw TorlanoError.CreateException($"{(int) response.StatusCode} ({response.ReasonPhrase})");
            }
        }

        /// <summary>
        /// Sends the design file as multipart form data, in a single part named file, to baseUrl +
        /// /upload_clean, and returns the response body that SaveReportAsync stores as UploadId. It
        /// blocks on .Result for both the post and the body read, so this step runs synchronously
        /// inside the async save.
        /// </summary>
        private string Upload(string baseUrl, Stream fileStream, string fileName)
        {
            HttpContent streamContent = new StreamContent(fileStream);
            using (var httpClient = new HttpClient(ProxyServerSettings.CreateHttpClientHandler()))
            {
                using (var multipartFormDataContent = new MultipartFormDataContent())
                {
                    multipartFormDataContent.Add(streamContent, "file", fileName);
                    var response = httpClient.PostAsync(baseUrl + "/upload_clean", multipartFormDataContent).Result;
                   
                    // A failed status throws before the body is read, and SaveReportAsync logs and
                    // rethrows it.
                    if (!response.IsSuccessStatusCode)
                    {
                        throw TorlanoError.CreateException($"{(int) response.StatusCode} ({response.ReasonPhrase})");
                    }
                    
                    // The body is read whole as UTF-8 and returned without trimming, so any
                    // surrounding whitespace becomes part of the upload id.
                    var stream = response.Content.ReadAsStreamAsync().Result;
                    using (var reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        _logger.Log(LogLevel.Debug, "get response finished");
                        return reader.ReadToEnd();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the same upload as Upload, but by hand with HttpWebRequest, names the file
        /// file.&lt;ext&gt;, and takes its proxy from the ProxyUrl app setting instead of the
        /// shared handler factory.
        /// </summary>
        private string UploadFile(string baseUrl, Stream fileStream, string ext)
        {
            IWebProxy proxy = null;
            string param = ConfigurationManager.AppSettings.Get("ProxyUrl");
            if (!string.IsNullOrWhiteSpace(param))
            {
                proxy = param == "system" ? WebRequest.DefaultWebProxy : (param == "none" ? null : (param.StartsWith("http://") ? new WebProxy(param, false) : new WebProxy("http://" + param, false)));
            }
            // The boundary is a dash prefix plus the current tick count in hex, so it changes from
            // call to call.
            var formDataBoundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
            // This opening boundary starts with CRLF. The variable is later reused for the closing
            // boundary, which adds two trailing dashes.
            var endBoundaryBytes = Encoding.ASCII.GetBytes("\r\n--" + formDataBoundary + "\r\n");

            var request = (HttpWebRequest) WebRequest.Create(baseUrl + "/upload_clean");
            request.Proxy = proxy;
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + formDataBoundary;
            request.KeepAlive = true;

            // The whole body is assembled in memory first so that ContentLength can be set before
            // the request stream is opened.
            using (var requestStream = new MemoryStream())
            {
                requestStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);

                var formItem = "Content-Disposition: form-data; name=\"file\"; filename=\"file." + ext + "\"\r\n" +
                               "Content-Type: application/octet-stream\r\n\r\n";

                var formItemBytes = Encoding.UTF8.GetBytes(formItem);
                requestStream.Write(formItemBytes, 0, formItemBytes.Length);

                var buffer = new byte[1024];
                var bytesRead = 0;
                // Copies the file in 1024-byte chunks until Read returns 0. A short last read
                // writes only bytesRead bytes.
                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    requestStream.Write(buffer, 0, bytesRead);
                }

                endBoundaryBytes = Encoding.ASCII.GetBytes("\r\n--" + formDataBoundary + "--\r\n");
                requestStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);

                // GetBuffer returns the underlying array, which can be longer than the data
                // written, so only requestStream.Length bytes are declared and sent.
                var requestData = requestStream.GetBuffer();
                request.ContentLength = requestStream.Length;

                try
                {
                    using (var streamReader = request.GetRequestStream())
                    {
                        Console.WriteLine(requestStream.Length);
                        streamReader.Write(requestData, 0, (int) requestStream.Length);
                    }
                    _logger.Log(LogLevel.Debug, "request sent");
                    // GetResponse throws WebException for error statuses and connection failures.
                    // The catch below turns it into a TorlanoError exception that keeps only its
                    // message.
                    using (var response = request.GetResponse())
                    {
                        _logger.Log(LogLevel.Debug, "get responsestream finished");
                        using (var stream = response.GetResponseStream())
                        {
                            _logger.Log(LogLevel.Debug, "reading response");
                            var reader = new StreamReader(stream, Encoding.UTF8);
                            _logger.Log(LogLevel.Debug, "get response finished");
                            return reader.ReadToEnd();
                        }
                    }
                }
                catch (WebException webEx)
                {
                    throw TorlanoError.CreateException(webEx.Message);
                }
            }
        }
    }
}
