/*
 * Models describing a report definition: its identity and metadata, its variables, its data tables
 * with their fields and sort orders, the named relations between those tables, and layout texts.
 * Most string, int and date setters return early when the value is unchanged, and otherwise store
 * it and call RaisePropertyChanged from NotifyingObject with the property's name. The collections
 * are created once and handed out directly, so callers fill them in place. Relations and the
 * master table refer to tables by name strings, not by object references.
 */
using System;
using System.Collections.Generic;
using combit.Reporting;
using ObneVia.Models.Torlano;
using ObneVia.Utils;

namespace ObneVia.Models
{
    /// <summary>
    /// Root of a report definition, combining scalar metadata with the variable, table, relation
    /// and text collections.
    /// </summary>
    public class Report : NotifyingObject
    {
        /// <summary>
        /// These lists are readonly and exposed without copying, so callers add or remove items
        /// through the getters but can never swap the list itself.
        /// </summary>
        private readonly List<ReportVariable> _variables = new List<ReportVariable>();
        private readonly List<ReportTable> _tables = new List<ReportTable>();
        private readonly List<ReportTableRelation> _tableRelations = new List<ReportTableRelation>();
        private string _handle;
        private int _id;
        private string _name;
        private string _creationUser;
        private DateTime _creationDateTime;
        private string _fileLink;
        private string _masterTable;
        private int _version;
        private List<LayoutText> _texts;

        public string Handle
        {
            get { return _handle; }
            // Handle is write-once: null to "A" is stored, "A" to "A" returns at the equality
            // check, and "A" to "B" or "A" to null throws.
            set
            {
                if (_handle == value)
                    return;
                // Handle darf nicht geändert werden
                if (_handle != null)
                    throw new Exception("Handle darf nicht geändert werden!");
                _handle = value;
                RaisePropertyChanged("Handle");
            }
        }

        public int Id
        {
            get { return _id; }
            set
            {
                // Skipping equal values keeps listeners from getting change notifications when a
                // value is set again unchanged.
                if (_id == value)
                    return;
                _id = value;
                RaisePropertyChanged("Id");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string CreationUser
        {
            get { return _creationUser; }
            set
            {
                if (_creationUser == value)
                    return;
                _creationUser = value;
                RaisePropertyChanged("CreationUser");
            }
        }

        public DateTime CreationDateTime
        {
            get { return _creationDateTime; }
            set
            {
                if (_creationDateTime == value)
                    return;
                _creationDateTime = value;
                RaisePropertyChanged("CreationDateTime");
            }
        }

        public string FileLink
        {
            get { return _fileLink; }
            set
            {
                if (_fileLink == value)
                    return;
                _fileLink = value;
                RaisePropertyChanged("FileLink");
            }
        }

        /// <summary>
        /// Holds a table name as a string; nothing here checks it against Tables.
        /// </summary>
        public string MasterTable
        {
            get { return _masterTable; }
            set
            {
                if (_masterTable == value)
                    return;
                _masterTable = value;
                RaisePropertyChanged("MasterTable");
            }
        }

        public int Version
        {
            get { return _version; }
            set
            {
                if (_version == value)
                    return;
                _version = value;
                RaisePropertyChanged("Version");
            }
        }

        /// <summary>
        /// These auto-properties raise no change notification, unlike the setters above.
        /// </summary>
        public LlProject ProjectType { get; set; }
        public OutputFormatType OutputFormat { get; set; }
        public string ChangeUser { get; set; }
        public DateTime ChangeDate { get; set; }
        public List<ReportVariable> Variables { get { return _variables; } }
        public List<ReportTable> Tables { get { return _tables; } }
        public List<ReportTableRelation> TableRelations { get { return _tableRelations; } }

        public List<LayoutText> Texts
        {
            // Created lazily on first read; assigning null through the setter makes the next read
            // return a new empty list.
            get { return _texts ?? (_texts = new List<LayoutText>()); }
            set { _texts = value; }
        }
    }

    /// <summary>
    /// Base for named report data items; only Name raises change notification.
    /// </summary>
    public class ReportField : NotifyingObject
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public LlFieldType FieldType { get; set; }
        /// <summary>
        /// A plain int with no range check here.
        /// </summary>
        public int Source { get; set; }
    }

    /// <summary>
    /// A variable of the report: name, type and source like a field, but outside any table.
    /// </summary>
    public class ReportVariable : ReportField
    {
    }

    /// <summary>
    /// A named table that owns its field list and its sort order list.
    /// </summary>
    public class ReportTable : NotifyingObject
    {
        private readonly List<ReportField> _fields = new List<ReportField>();
        private readonly List<ReportTableSortOrder> _sortOrders = new List<ReportTableSortOrder>();
        private string _name;

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public List<ReportField> Fields { get { return _fields; } }
        public List<ReportTableSortOrder> SortOrders { get { return _sortOrders; } }
    }

    /// <summary>
    /// Links two tables by name only, with no change notification, so renaming a ReportTable does
    /// not update these strings.
    /// </summary>
    public class ReportTableRelation
    {
        public string Name { get; set; }
        public string PrimaryTable { get; set; }
        public string ForeignTable { get; set; }
    }

    public class ReportTableSortOrder
    {
        public ReportTableSortOrder()
        {
        }

        /// <summary>
        /// A public field rather than a property, so assigning it raises no notification.
        /// </summary>
        public string Name;
    }
}
