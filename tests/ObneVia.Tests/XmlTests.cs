/*
 * Checks TorlanoXmlParser and TorlanoXmlWriter on a kbkwebdata answer built from named dataobjects
 * holding r rows of c cells. Parsing maps the header row onto Layout and each further dataobject
 * onto one of its lists, turning __NULL__ cells into null. Writing emits only header, used_params
 * and texts, and marks each row with an s attribute. A small private class shows a bool surviving
 * a write and read under a TorlanoXmlName.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using ObneVia.Models.Torlano;
using ObneVia.Utils.Xml;
using Xunit;

namespace ObneVia.Tests
{
    public class XmlTests
    {
        /// <summary>
        /// Cells carry server column names such as erst_datum or c_upload, which the parser maps
        /// onto Layout properties; used_params is present but holds no rows.
        /// </summary>
        private const string LayoutAnswer = @"<kbkwebdata>
  <dataobject name=""header""><data><r>
    <c n=""id"">7</c><c n=""code"">Rechnung</c><c n=""erst_userd_code"">admin</c><c n=""erst_datum"">2026-01-31 13:05:00</c>
    <c n=""aend_userd_code"">__NULL__</c><c n=""aend_datum"">2026-02-01 08:00:00</c><c n=""c_link"">files/7</c>
    <c n=""output_format"">2</c><c n=""c_upload"">__NULL__</c><c n=""lltype_master_table"">Rechnung</c><c n=""lllayout_ll_version"">28</c>
  </r></data></dataobject>
  <dataobject name=""typedata""><data>
    <r><c n=""name"">Firma.Name</c><c n=""datatype"">1</c><c n=""is_field"">0</c><c n=""source"">2</c></r>
    <r><c n=""name"">Rechnung.Nummer</c><c n=""datatype"">2</c><c n=""is_field"">1</c><c n=""source"">1</c></r>
  </data></dataobject>
  <dataobject name=""typerel""><data><r><c n=""name"">R2P</c><c n=""ptable"">Rechnung</c><c n=""ftable"">Position</c></r></data></dataobject>
  <dataobject name=""typesort""><data><r><c n=""name"">Nummer</c><c n=""lltable"">Rechnung</c></r></data></dataobject>
  <dataobject name=""used_params""><data /></dataobject>
  <dataobject name=""texts""><data><r><c n=""id"">3</c><c n=""lllayout_id"">7</c><c n=""textkey"">1</c><c n=""langu_id"">1</c><c n=""text"">Summe</c><c n=""deleted"">0</c></r></data></dataobject>
</kbkwebdata>";

        [Fact]
        public void ParseBusinessReadsLayoutWithItsLists()
        {
            var layout = TorlanoXmlParser.ParseBusiness<Layout>(XElement.Parse(LayoutAnswer), "H1");

            Assert.Equal(7, layout.Id);
            Assert.Equal("Rechnung", layout.Name);
            // ChangeUser and UploadId come from __NULL__ cells, so both read as null.
            Assert.Null(layout.ChangeUser);
            Assert.Null(layout.UploadId);
            Assert.Equal(new DateTime(2026, 1, 31, 13, 5, 0), layout.CreationDate);
            // output_format stays a plain int on Layout.
            Assert.Equal(2, layout.OutputFormat);
            // is_field 0 and 1 become false and true, in row order.
            Assert.Equal(new[] { false, true }, layout.LayoutDataList.Select(d => d.IsField));
            Assert.Equal("Position", layout.LayoutRelationsList.Single().ForeignTable);
            Assert.Equal("Rechnung", layout.LayoutSortOrdersList.Single().TableName);
            Assert.Empty(layout.UsedParams);
            Assert.Equal("Summe", layout.Texts.Single().Text);
        }

        [Fact]
        public void ParseBusinessWithoutADataobjectNamesIt()
        {
            var root = XElement.Parse(LayoutAnswer);
            // With only texts removed, parsing already throws, and the message begins with header;
            // it does the same once header itself is removed.
            root.Elements("dataobject").Single(d => (string)d.Attribute("name") == "texts").Remove();

            var error = Assert.Throws<Exception>(() => TorlanoXmlParser.ParseBusiness<Layout>(root, "H1"));
            Assert.StartsWith("Dataobject 'header'", error.Message);

            root.Elements("dataobject").First().Remove();
            error = Assert.Throws<Exception>(() => TorlanoXmlParser.ParseBusiness<Layout>(root, "H1"));
            Assert.StartsWith("Dataobject 'header'", error.Message);
        }

        [Fact]
        public void WriteBusinessWritesHeaderParamsAndTextsWithTheirState()
        {
            // Ids set each row's s attribute: Id 7 in the header and Id 3 in texts give "1", while
            // the negative Ids -1 in used_params and -2 in texts give "3".
            var layout = new Layout { Id = 7, Name = "Rechnung", CreationDate = new DateTime(2026, 1, 31, 13, 5, 0) };
            layout.LayoutDataList.Add(new LayoutData { Name = "Firma.Name" });
            layout.UsedParams.Add(new LayoutParam { Id = -1, Name = "Firma.Name" });
            layout.Texts.Add(new LayoutText { Id = 3, Text = "Summe" });
            layout.Texts.Add(new LayoutText { Id = -2, Text = "Gesamt" });

            var root = XElement.Parse(TorlanoXmlWriter.WriteBusiness(layout));

            // LayoutDataList is not written; only the three dataobjects appear, in this order.
            Assert.Equal(new[] { "header", "used_params", "texts" }, root.Elements("dataobject").Select(d => (string)d.Attribute("name")));
            var header = root.Descendants("r").First();
            Assert.Equal("1", (string)header.Attribute("s"));
            // Dates are written as yyyy-MM-dd HH:mm:ss, and an unset UploadId is written as
            // __NULL__.
            Assert.Equal("2026-01-31 13:05:00", header.Elements("c").Single(c => (string)c.Attribute("n") == "erst_datum").Value);
            Assert.Equal("__NULL__", header.Elements("c").Single(c => (string)c.Attribute("n") == "c_upload").Value);
            // The second r in document order is the used_params row with Id -1.
            Assert.Equal("3", (string)root.Descendants("r").ElementAt(1).Attribute("s"));
            Assert.Equal(new[] { "1", "3" }, root.Elements("dataobject").Last().Descendants("r").Select(r => (string)r.Attribute("s")));
        }

        [Fact]
        public void WrittenBoolIsReadBack()
        {
            // Active goes out under the cell name aktiv and must read back as true.
            var xml = TorlanoXmlWriter.WriteBusiness(new Flag { Id = 1, Active = true });

            Assert.True(TorlanoXmlParser.ParseBusiness<Flag>(XElement.Parse(xml), "H1").Active);
        }

        /// <summary>
        /// Holds just an Id and one renamed bool, which is enough to check the name mapping in both
        /// directions.
        /// </summary>
        private class Flag
        {
            public int Id { get; set; }

            [TorlanoXmlName("aktiv")]
            public bool Active { get; set; }
        }
    }
}
