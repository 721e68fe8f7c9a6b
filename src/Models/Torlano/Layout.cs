using System;
using System.Collections.Generic;
using ObneVia.Utils;
using ObneVia.Utils.Xml;

namespace ObneVia.Models.Torlano
{
    /// <summary>
    /// Layout.
    /// </summary>
    public class Layout
    {
        /// <summary>
        /// Backing fields stay null until first read, when the getters create empty lists.
        /// </summary>
        private List<LayoutData> _layoutDataList;
        private List<LayoutRelation> _layoutRelationsList;
        private List<LayoutSort> _layoutSortOrdersList;
        private List<LayoutParam> _usedParams;
        private List<LayoutText> _texts;

        /// <summary>
        /// Gets or sets the identifier for this layout.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [TorlanoXmlName("id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the layout name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [TorlanoXmlName("code")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the creation user
        /// </summary>
        /// <value>
        /// The user code.
        /// </value>
        [TorlanoXmlName("erst_userd_code")]
        public string CreationUser { get; set; }

        /// <summary>
        /// Gets or sets the creation date.
        /// </summary>
        /// <value>
        /// The date.
        /// </value>
        [TorlanoXmlName("erst_datum")]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Gets or sets the change user.
        /// </summary>
        /// <value>
        /// The user code.
        /// </value>
        [TorlanoXmlName("aend_userd_code")]
        public string ChangeUser { get; set; }

        /// <summary>
        /// Gets or sets the change date.
        /// </summary>
        /// <value>
        /// The date.
        /// </value>
        [TorlanoXmlName("aend_datum")]
        public DateTime ChangeDate { get; set; }

        /// <summary>
        /// Gets or sets the link.
        /// </summary>
        /// <value>
        /// The link.
        /// </value>
        [TorlanoXmlName("c_link")]
        public string Link { get; set; }

        /// <summary>
        /// Gets or sets the output format.
        /// </summary>
        /// <value>
        /// The output format.
        /// </value>
        [TorlanoXmlName("output_format")]
        public int OutputFormat { get; set; }

        /// <summary>
        /// Gets or sets the upload identifier.
        /// </summary>
        /// <value>
        /// The upload identifier.
        /// </value>
        [TorlanoXmlName("c_upload")]
        public string UploadId { get; set; }

        /// <summary>
        /// Gets or sets the master table.
        /// </summary>
        /// <value>
        /// The master table.
        /// </value>
        [TorlanoXmlName("lltype_master_table")]
        public string MasterTable { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [TorlanoXmlName("lllayout_ll_version")]
        public int Version { get; set; }

        /// <summary>
        /// Gets or sets the layout data list of this report.
        /// </summary>
        /// <value>
        /// The layout data list.
        /// </value>
        [TorlanoXmlObject("typedata")]
        [TorlanoXmlIgnore(TorlanoXmlIgnoreType.Write)]
        public List<LayoutData> LayoutDataList
        {
            // Lazy creation means readers never see null. Assigning null is allowed, but the next
            // read replaces it with a new empty list.
            get => _layoutDataList ?? (_layoutDataList = new List<LayoutData>());
            set => _layoutDataList = value;
        }

        /// <summary>
        /// Gets or sets the layout relations list.
        /// </summary>
        /// <value>
        /// The layout relations list.
        /// </value>
        [TorlanoXmlObject("typerel")]
        [TorlanoXmlIgnore(TorlanoXmlIgnoreType.Write)]
        public List<LayoutRelation> LayoutRelationsList
        {
            get => _layoutRelationsList ?? (_layoutRelationsList = new List<LayoutRelation>());
            set => _layoutRelationsList = value;
        }

        /// <summary>
        /// Gets or sets the layout sort orders list.
        /// </summary>
        /// <value>
        /// The layout sort orders list.
        /// </value>
        [TorlanoXmlObject("typesort")]
        [TorlanoXmlIgnore(TorlanoXmlIgnoreType.Write)]
        public List<LayoutSort> LayoutSortOrdersList
        {
            get => _layoutSortOrdersList ?? (_layoutSortOrdersList = new List<LayoutSort>());
            set => _layoutSortOrdersList = value;
        }

        /// <summary>
        /// Gets or sets the used parameters list.
        /// </summary>
        /// <value>
        /// The used parameters list.
        /// </value>
        [TorlanoXmlObject("used_params")]
        public List<LayoutParam> UsedParams
        {
            get => _usedParams ?? (_usedParams = new List<LayoutParam>());
            set => _usedParams = value;
        }

        /// <summary>
        /// Gets or sets the texts in this layout.
        /// </summary>
        /// <value>
        /// The texts.
        /// </value>
        [TorlanoXmlObject("texts")]
        public List<LayoutText> Texts
        {
            get => _texts ?? (_texts = new List<LayoutText>());
            set => _texts = value;
        }
    }
}
