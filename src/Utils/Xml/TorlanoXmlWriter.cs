/*
 * Serializes a business object and its TorlanoXmlObject properties into the kbkwebdata layout that
 * TorlanoXmlParser reads back. The business object is written first as the header dataobject, then
 * each object property in reflection order, lists as multi-row dataobjects and single objects as
 * one-row dataobjects. Null properties are left out. Each object becomes an r row with one c
 * column per TorlanoXmlName property. Writing to StringWriterWithEncoding makes the XML
 * declaration report UTF-8 instead of UTF-16.
 */
using System;
using System.Collections;
using System.Text;
using System.Reflection;
using System.Xml;

namespace ObneVia.Utils.Xml
{
    public class TorlanoXmlWriter
    {
        public static string WriteBusiness<T>(T business)
        {
            // The default name "header" matches the default that TorlanoXmlParser.ParseBusiness
            // looks for.
            return WriteBusiness<T>(business, "header");
        }

        public static string WriteBusiness<T>(T business, string headerName)
        {
            StringWriterWithEncoding writerWithEncoding = new StringWriterWithEncoding(Encoding.UTF8);
            XmlWriter writer = XmlWriter.Create(writerWithEncoding);
            writer.WriteStartElement("kbkwebdata");
            WriteDataobjectDetail(business, writer, headerName);

            foreach (var property in business.GetType().GetProperties())
            {
                var attr = Attribute.GetCustomAttribute(property, typeof(TorlanoXmlIgnoreAttribute)) as TorlanoXmlIgnoreAttribute;
                if (attr != null && (attr.IgnoreType == TorlanoXmlIgnoreType.Write || attr.IgnoreType == TorlanoXmlIgnoreType.Both))
                {
                    // nichts tun..
                    continue;
                }

                var objAttr = Attribute.GetCustomAttribute(property, typeof(TorlanoXmlObjectAttribute)) as TorlanoXmlObjectAttribute;
                if (objAttr != null)
                {
                    if (typeof(IList).IsAssignableFrom(property.PropertyType))
                    {
                        IList list = (IList) property.GetValue(business, null);
                        if(list != null)
                        {
                            WriteDataobjectList(list, writer, objAttr.ObjectName);
                        }
                    }
                    else
                    {
                        object obj = property.GetValue(business, null);
                        if (obj != null)
                        {
                            WriteDataobjectDetail(obj, writer, objAttr.ObjectName);
                        }
                    }
                }
            }

            writer.WriteEndElement();
            // Flush pushes buffered output into the string writer; without it ToString could
            // return an incomplete document.
            writer.Flush();

            return writerWithEncoding.ToString();
        }

        private static void WriteDataobjectDetail(Object obj, XmlWriter writer, String name)
        {
            Type objType = obj.GetType();
            writer.WriteStartElement("dataobject");
            writer.WriteAttributeString("name", name);
            writer.WriteStartElement("data");
            writer.WriteAttributeString("type", "Primary");
            WriteRow(obj, objType, writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        private static void WriteDataobjectList(IList list, XmlWriter writer, String name)
        {
            // The row type comes from the list's first generic argument, so a List<Item> writes
            // each entry using Item's properties.
            Type objType = list.GetType().GetGenericArguments()[0];
            writer.WriteStartElement("dataobject");
            writer.WriteAttributeString("name", name);
            writer.WriteStartElement("data");
            writer.WriteAttributeString("type", "Primary");
            foreach (var obj in list)
            {
                WriteRow(obj, objType, writer);
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        private static void WriteRow(Object obj, Type objType, XmlWriter writer)
        {
            writer.WriteStartElement("r");    
            // Every written type needs a readable int property named Id. Its value goes into ref,
            // and s becomes "3" for a negative id and "1" otherwise, e.g. Id -5 gives ref "-5" and
            // s "3".
            int id = (int)objType.GetProperty("Id").GetValue(obj, null);       
            writer.WriteAttributeString("ref", id.ToString());
            writer.WriteAttributeString("s", (id < 0) ? "3" : "1");
            foreach (var property in objType.GetProperties())
            {
                var attr = (TorlanoXmlNameAttribute) Attribute.GetCustomAttribute(property, typeof (TorlanoXmlNameAttribute));
                if (attr != null)
                {
                    writer.WriteStartElement("c");
                    writer.WriteAttributeString("n", attr.Name);
                    Object value = property.GetValue(obj, null);

                    if (value == null)
                    {
                        // Null is written as the sentinel that the parser turns back into null, so
                        // an empty string and null stay distinct.
                        writer.WriteValue("__NULL__");
                    } else if (value is DateTime)
                    {
                        var date = (DateTime)value;
                        // The pattern matches the exact format the parser expects when it reads
                        // dates back.
                        writer.WriteValue(date.ToString("yyyy-MM-dd HH:mm:ss"));
                    } else if (value is bool)
                    {
                        // Booleans are stored as integers, as the parser reads them.
                        writer.WriteValue((bool)value ? "1" : "0");
                    } else
                    {
                        // ToString uses the current culture.
                        writer.WriteValue(value.ToString());
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }
    }
}
