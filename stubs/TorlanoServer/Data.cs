// Stand-in for the Torlano server: the data it starts from (torlano-data.json) and keeps in memory.
using System.Collections.Generic;

namespace TorlanoServer
{
    public class Data
    {
        public string Version { get; set; }
        public List<Tenant> Tenants { get; set; } = new();
        public List<ReportType> Types { get; set; } = new();
        public List<Layout> Layouts { get; set; } = new();
    }

    public class Tenant
    {
        public int Client { get; set; }
        public List<User> Users { get; set; } = new();
    }

    public class User
    {
        public string Name { get; set; }
        public string Password { get; set; }
        public int Role { get; set; }
    }

    public class ReportType
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string LastChange { get; set; }
        public int LayoutType { get; set; }
        public string ElementTypes { get; set; }
        public string PrintType { get; set; }
        public string MasterTable { get; set; }
        public List<TypeData> Data { get; set; } = new();
        public List<string[]> Relations { get; set; } = new();
        public List<string[]> SortOrders { get; set; } = new();
        public string DesignerData { get; set; }
    }

    public class TypeData
    {
        public string Name { get; set; }
        public int Datatype { get; set; }
        public bool IsField { get; set; }
        public int Source { get; set; }
    }

    public class Layout
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public bool Template { get; set; }
        public string Code { get; set; }
        public string CreationUser { get; set; }
        public string CreationDate { get; set; }
        public string ChangeUser { get; set; }
        public string ChangeDate { get; set; }
        public int OutputFormat { get; set; }
        public int Version { get; set; }
        public string File { get; set; }
        public List<string> Params { get; set; } = new();
        public List<Text> Texts { get; set; } = new();
    }

    public class Text
    {
        public int Id { get; set; }
        public int TextKey { get; set; }
        public int LanguageId { get; set; }
        public string Value { get; set; }
    }
}
