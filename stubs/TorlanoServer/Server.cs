// Stand-in for the Torlano server: answers ObneVia's requests from the data it holds and from what
// it is sent. Form posts to /session and /report, multipart uploads to /upload_clean, and GET on
// the layout files under files/.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Linq;

namespace TorlanoServer
{
    public class Server
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, (int Client, User User)> _sessions = new();
        private readonly Dictionary<string, (Layout Layout, (int Client, User User) Session)> _handles = new();
        private readonly Dictionary<string, byte[]> _uploads = new();
        private int _lastHandle;

        public Server(string dataFile, string version = null)
        {
            Data = JsonSerializer.Deserialize<Data>(File.ReadAllText(dataFile), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            Data.Version = version ?? Data.Version;
        }

        public Data Data { get; }

        public void Start(string prefix)
        {
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            Task.Run(Listen);
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                var response = context.Response;
                try
                {
                    byte[] body;
                    lock (Data)
                    {
                        body = Answer(context.Request);
                    }
                    response.OutputStream.Write(body);
                }
                catch (HttpStatusException e)
                {
                    response.StatusCode = e.StatusCode;
                }
                catch (Exception e)
                {
                    response.StatusCode = 500;
                    Console.WriteLine(e);
                }
                response.Close();
            }
        }

        private byte[] Answer(HttpListenerRequest request)
        {
            var path = request.Url.AbsolutePath.Trim('/');
            if (request.HttpMethod == "GET" && path.StartsWith("files/"))
            {
                var layout = Data.Layouts.FirstOrDefault(l => "files/" + l.Id == path && l.File != null) ?? throw new HttpStatusException(404);
                return Encoding.UTF8.GetBytes(layout.File);
            }

            var body = new MemoryStream();
            request.InputStream.CopyTo(body);
            if (path == "upload_clean")
            {
                var uploadId = "U" + (_uploads.Count + 1);
                _uploads[uploadId] = ReadFilePart(request.ContentType, body.ToArray());
                return Encoding.UTF8.GetBytes(uploadId);
            }

            var form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body.ToArray()));
            var answer = path switch
            {
                "session" => AnswerSession(form),
                "report" => AnswerReport(form),
                _ => throw new HttpStatusException(404)
            };
            return answer as byte[] ?? Encoding.UTF8.GetBytes((string)answer);
        }

        private string AnswerSession(NameValueCollection form)
        {
            if (form["action"] == "logout")
            {
                _sessions.Remove(form["session"] ?? "");
                return "OK";
            }
            if (form["action"] != "login")
            {
                throw new HttpStatusException(400);
            }

            var password = form["pwd"] == "NONE" ? "" : form["pwd"];
            var tenant = Data.Tenants.FirstOrDefault(t => t.Client.ToString(CultureInfo.InvariantCulture) == form["client"]);
            var user = tenant?.Users.FirstOrDefault(u => u.Name == form["user"] && u.Password == password);
            if (user == null)
            {
                return "%Mandant, Benutzer oder Passwort ist falsch.%";
            }

            var session = Guid.NewGuid().ToString("N");
            _sessions[session] = (tenant.Client, user);
            return "'" + session + "'";
        }

        private object AnswerReport(NameValueCollection form)
        {
            if (form["action"] == "get_version")
            {
                return Data.Version;
            }
            if (form["session"] == null || !_sessions.TryGetValue(form["session"], out var session))
            {
                throw new HttpStatusException(401);
            }

            switch (form["action"])
            {
                case "check_role":
                    return session.User.Role.ToString(CultureInfo.InvariantCulture);
                case "get_types":
                    return new XElement("kbkwebdata", Data.Types.Select(TypeRow)).ToString();
                case "get_layouts":
                case "get_templates":
                    var template = form["action"] == "get_templates";
                    return new XElement("kbkwebdata", Data.Layouts
                        .Where(l => l.Type == IntOf(form["type"]) && l.Template == template)
                        .Select(LayoutRow)).ToString();
                case "layout_load":
                    var stored = Data.Layouts.FirstOrDefault(l => l.Id == IntOf(form["id"]));
                    return stored == null ? "%Das Layout wurde nicht gefunden.%" : Open(stored, session);
                case "layout_new":
                    var type = TypeOf(IntOf(form["type"]));
                    var now = DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture);
                    return Open(new Layout { Id = -1, Type = type.Id, CreationUser = session.User.Name, CreationDate = now, ChangeUser = session.User.Name, ChangeDate = now }, session);
                case "layout_cancel":
                    _handles.Remove(form["handle"] ?? "");
                    return "OK";
                case "layout_save":
                    return Save(form["handle"], XElement.Parse(form["data"]));
                case "layout_delete":
                    return Data.Layouts.RemoveAll(l => l.Id == IntOf(form["id"])) > 0 ? "OK" : "%Das Layout wurde nicht gefunden.%";
                case "cplan_zip":
                    var zip = new MemoryStream();
                    using (var archive = new ZipArchive(zip, ZipArchiveMode.Create))
                    using (var entry = new StreamWriter(archive.CreateEntry("cplan.xml").Open(), new UTF8Encoding(false)))
                    {
                        entry.Write(TypeOf(IntOf(form["id"])).DesignerData);
                    }
                    return zip.ToArray();
                case "cplan_data":
                case "cplanordrd_data":
                case "print_designer_data":
                    return TypeOf(IntOf(form["id"])).DesignerData;
                default:
                    throw new HttpStatusException(400);
            }
        }

        /// <summary>
        /// Opens the layout under a new handle and answers "handle;xml".
        /// </summary>
        private string Open(Layout layout, (int Client, User User) session)
        {
            var handle = "H" + ++_lastHandle;
            _handles[handle] = (layout, session);
            var type = TypeOf(layout.Type);
            var xml = new XElement("kbkwebdata",
                DataObject("header", new[] { LayoutRow(layout) }),
                DataObject("typedata", type.Data.Select(d => Row(("name", d.Name), ("datatype", d.Datatype), ("is_field", d.IsField ? 1 : 0), ("source", d.Source)))),
                DataObject("typerel", type.Relations.Select(r => Row(("name", r[0]), ("ptable", r[1]), ("ftable", r[2])))),
                DataObject("typesort", type.SortOrders.Select(s => Row(("name", s[0]), ("lltable", s[1])))),
                DataObject("used_params", layout.Params.Select((p, i) => Row(("id", i + 1), ("name", p)))),
                DataObject("texts", layout.Texts.Select(t => Row(("id", t.Id), ("lllayout_id", layout.Id), ("textkey", t.TextKey), ("langu_id", t.LanguageId), ("text", t.Value), ("deleted", 0)))));
            return handle + ";" + xml;
        }

        /// <summary>
        /// Stores what the client sends for an open layout and closes its handle. A new layout gets
        /// its id here; rows with negative ids are new, texts with deleted 1 are removed.
        /// </summary>
        private string Save(string handle, XElement data)
        {
            if (handle == null || !_handles.Remove(handle, out var open))
            {
                return "%Das Layout ist nicht geöffnet.%";
            }

            var layout = open.Layout;
            var header = Rows(data, "header").First();
            layout.Code = header["code"];
            layout.OutputFormat = IntOf(header["output_format"]);
            layout.Version = IntOf(header["lllayout_ll_version"]);
            layout.ChangeUser = open.Session.User.Name;
            layout.ChangeDate = DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture);
            // The used parameters are computed from the file, so they come with its upload.
            if (header["c_upload"] != null && _uploads.TryGetValue(header["c_upload"], out var file))
            {
                layout.File = Encoding.UTF8.GetString(file);
                layout.Params = Rows(data, "used_params").Select(p => p["name"]).ToList();
            }
            if (layout.Id < 0)
            {
                layout.Id = Data.Layouts.Select(l => l.Id).DefaultIfEmpty(0).Max() + 1;
                Data.Layouts.Add(layout);
            }

            var lastTextId = Data.Layouts.SelectMany(l => l.Texts).Select(t => t.Id).DefaultIfEmpty(0).Max();
            layout.Texts = Rows(data, "texts")
                .Where(t => t["deleted"] != "1")
                .Select(t => new Text
                {
                    Id = IntOf(t["id"]) < 0 ? ++lastTextId : IntOf(t["id"]),
                    TextKey = IntOf(t["textkey"]),
                    LanguageId = IntOf(t["langu_id"]),
                    Value = t["text"]
                })
                .ToList();
            return layout.Id.ToString(CultureInfo.InvariantCulture);
        }

        private ReportType TypeOf(int id)
        {
            return Data.Types.FirstOrDefault(t => t.Id == id) ?? throw new HttpStatusException(404);
        }

        private XElement TypeRow(ReportType type)
        {
            return Row(("id", type.Id), ("code", type.Code), ("last_change", type.LastChange), ("layout_type", type.LayoutType),
                ("element_types", type.ElementTypes), ("lltype0t_descr", type.Description), ("lltype_mandatory_lllayout_type_s", type.PrintType));
        }

        private XElement LayoutRow(Layout layout)
        {
            return Row(("id", layout.Id), ("code", layout.Code), ("erst_userd_code", layout.CreationUser), ("erst_datum", layout.CreationDate),
                ("aend_userd_code", layout.ChangeUser), ("aend_datum", layout.ChangeDate), ("c_link", layout.File == null ? null : "files/" + layout.Id),
                ("output_format", layout.OutputFormat), ("c_upload", null), ("lltype_master_table", TypeOf(layout.Type).MasterTable),
                ("lllayout_ll_version", layout.Version));
        }

        private static XElement Row(params (string Name, object Value)[] columns)
        {
            return new XElement("r", columns.Select(c => new XElement("c", new XAttribute("n", c.Name), c.Value ?? "__NULL__")));
        }

        private static XElement DataObject(string name, IEnumerable<XElement> rows)
        {
            return new XElement("dataobject", new XAttribute("name", name), new XElement("data", rows));
        }

        /// <summary>
        /// The rows of one dataobject as column name to value, "__NULL__" read as null.
        /// </summary>
        private static IEnumerable<Dictionary<string, string>> Rows(XElement data, string name)
        {
            return data.Elements("dataobject")
                .Where(d => (string)d.Attribute("name") == name)
                .SelectMany(d => d.Element("data").Elements("r"))
                .Select(r => r.Elements("c").ToDictionary(c => (string)c.Attribute("n"), c => c.Value == "__NULL__" ? null : c.Value));
        }

        private static int IntOf(string value)
        {
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) ? number : throw new HttpStatusException(400);
        }

        /// <summary>
        /// The part named "file" of a multipart body.
        /// </summary>
        private static byte[] ReadFilePart(string contentType, byte[] body)
        {
            var boundary = "--" + Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)").Groups[1].Value;
            var part = Encoding.Latin1.GetString(body).Split(boundary)
                .FirstOrDefault(p => Regex.IsMatch(p, "name=\"?file\"?[;\r]")) ?? throw new HttpStatusException(400);
            var start = part.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4;
            return Encoding.Latin1.GetBytes(part.Substring(start, part.Length - start - 2));
        }
    }

    public class HttpStatusException : Exception
    {
        public HttpStatusException(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }
}
