/*
 * A report type for binding in the UI. Its id, name, code, icon and group raise change
 * notifications through NotifyingObject. Each of these setters returns early when the value is
 * unchanged, so listeners hear only about real changes. ProjectType, PrintType and the business
 * type list are plain members and raise no notification.
 */
using System.Collections.Generic;
using ObneVia.Utils;

namespace ObneVia.Models
{
    public class ReportType : NotifyingObject
    {
        private int _id;
        private string _name;
        private string _code;
        private string _icon;
        private string _group;
        /// <summary>
        /// Created with the object and exposed without a setter, so callers change its contents
        /// rather than replace it. Adding to it raises no notification.
        /// </summary>
        private List<BusinessType> _businessTypes = new List<BusinessType>();

        public int Id
        {
            get => _id;
            set
            {
                if (_id == value) return;
                _id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                // String == compares by value, so setting an equal string raises nothing.
                if (_name == value) return;
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string Code
        {
            get => _code;
            set
            {
                if (_code == value) return;
                _code = value;
                RaisePropertyChanged(nameof(Code));
            }
        }

        public string Icon
        {
            get => _icon;
            set
            {
                if (_icon == value) return; 
                _icon = value; 
                RaisePropertyChanged(nameof(Icon));
            }
        }

        public string Group
        {
            get => _group;
            set
            {
                if (_group == value) return;
                _group = value;
                RaisePropertyChanged(nameof(Group));
            }
        }

        /// <summary>
        /// The List &amp; Label project kind for this report type.
        /// </summary>
        public combit.Reporting.LlProject ProjectType { get; set; }

        public List<BusinessType> BusinessTypes => _businessTypes;

        public char PrintType { get; set; }
    }
}
