/*
 * Turns XML laid out as dataobject, data, r and c elements into typed objects by reflection. Each
 * dataobject carries a name attribute, and its data child holds r rows whose c children give a
 * column name in n and a text value. ParseBusiness reads the header dataobject into T, then fills
 * every property marked TorlanoXmlObject from the dataobject whose name matches the attribute.
 * ParseDatastore reads all rows of one element into a List<T>. Each row becomes a new object whose
 * TorlanoXmlName properties are set from matching columns and converted from text by property
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace ObneVia.Utils.Xml
{
    public class TorlanoXmlParser
    {
        public static List<T> ParseDatastore<T>(XElement root, bool strict = true)
        {
            // Here root must itself contain the r rows, as a data element does, not a dataobject
            // or the outer document element.
            return (List<T>)ParseDataobjectList(root, typeof(List<T>), typeof(T), strict);
        }

        public static T ParseBusiness<T>(XElement root, String handle, string header="header", bool strict = true)
        {
            Type objType = typeof (T);
            T business;
            try
            {
                // The first dataobject with a matching name wins. First throws
                // InvalidOperationException when no dataobject has that name or its data holds no
                // r row, and that is rewrapped with the header name. A dataobject with no name
                // attribute throws NullReferenceException instead, which is not caught.
                business = root.Elements("dataobject")
                                       .Where(dataobject => header.Equals(dataobject.Attribute("name").Value))
                                       .Select(dataobject => (T) ParseDataobjectDetail(dataobject.Element("data"), objType, strict)).First();
            }
            catch (InvalidOperationException e)
            {
                throw new Exception("Dataobject '" + header + "': " + e.Message);
            }


            foreach (PropertyInfo property in objType.GetProperties())
            {
                var attr = Attribute.GetCustomAttribute(property, typeof (TorlanoXmlObjectAttribute)) as TorlanoXmlObjectAttribute;
                if(attr != null)
                {
                    try
                    {
                        // List properties are filled from all rows of the named dataobject, using
                        // the first generic argument as row type: a List<Item> property gets one
                        // Item per r element. Other properties take only the first row.
                        if (typeof(IList).IsAssignableFrom(property.PropertyType))
                        {
                            IList list = root.Elements("dataobject")
                                             .Where(dataobject => attr.ObjectName.Equals(dataobject.Attribute("name").Value))
                                             .Select(dataobject => 
                                                ParseDataobjectList(dataobject.Element("data"), property.PropertyType,
                                                                    property.PropertyType.GetGenericArguments()[0], strict)).First();
                            property.SetValue(business, list, null);
                        } else
                        {
                            object obj = root.Elements("dataobject")
                                             .Where(dataobject => attr.ObjectName.Equals(dataobject.Attribute("name").Value))
                                             .Select(dataobject => ParseDataobjectDetail(dataobject.Element("data"), property.PropertyType, strict)).First();
                            property.SetValue(business, obj, null);
                        }

                    }
                    catch (InvalidOperationException e)
                    {
                        throw new Exception("Dataobject '" + header + "': " + e.Message);
                    }
                }
            }


            return business;
        }

        private static object ParseDataobjectDetail(XElement root, Type objType, bool strict)
        {
            // Only the first r row is read, and any further rows are ignored; no rows at all
            // throws InvalidOperationException.
            return root.Elements("r").Select(row => ParseRow(row, objType, strict)).First();
        }

        private static IList ParseDataobjectList(XElement root, Type listType, Type contentType, bool strict)
        {
            // listType needs a public parameterless constructor, as List<T> has; the list is
            // created empty and filled in row order.
            ConstructorInfo ctor = listType.GetConstructor(new Type[] {});
            if (ctor == null)
            {
                throw new ArgumentNullException("No Constructur found!");
            }
            IList typedList = (IList) ctor.Invoke(new object[] {});
            root.Elements("r").Select(_row => ParseRow(_row, contentType, strict)).ToList().ForEach(o => typedList.Add(o));

            return typedList;
        }

        private static object ParseRow(XElement root, Type objType, bool strict)
        {
            // Every row type needs a public parameterless constructor. Properties without a
            // TorlanoXmlName attribute keep whatever that constructor sets.
            object obj = objType.GetConstructor(new Type[] {}).Invoke(new object[] {});
            foreach (PropertyInfo property in objType.GetProperties())
            {
                var attr = (TorlanoXmlNameAttribute) Attribute.GetCustomAttribute(property, typeof (TorlanoXmlNameAttribute));
                if (attr != null)
                {
                    string value;
                    try
                    {
                         // A missing column behaves the same in both modes. In strict mode, First
                         // throws, the catch logs the column and continue skips it. In lax mode,
                         // FirstOrDefault returns null, and the null check below skips it
                         // silently. Either way the property keeps its constructor value. If a
                         // column name repeats in a row, the first c element wins.
                         value =
                        strict
                            ? root.Elements("c").Where(col => col.Attribute("n").Value.Equals(attr.Name)).Select(
                                col => col.Value).First()
                            : root.Elements("c").Where(col => col.Attribute("n").Value.Equals(attr.Name)).Select(
                                col => col.Value).FirstOrDefault();
                    } catch (InvalidOperationException e)
                    {

                        Console.WriteLine("Spalte '" + attr.Name + "': " + e.Message);
                        continue;
                    }
                    if (value != null)
                    {
                        // The sentinel matches what TorlanoXmlWriter emits for a null value, and
                        // it is checked before the type switch, so it applies to every property
                        // type.
                        if (value.Equals("__NULL__"))
                        {
                            property.SetValue(obj, null, null);
                        }
                        else if (property.PropertyType == typeof (int))
                        {
                            property.SetValue(obj, int.Parse(value), null);
                        }
                        else if (property.PropertyType == typeof(string))
                        {
                            property.SetValue(obj, value, null);
                        }
                        else if (property.PropertyType == typeof(bool))
                        {
                            // Booleans arrive as integers: "1" gives true, and "0" or any other
                            // number gives false; non-numeric text throws FormatException.
                            property.SetValue(obj, int.Parse(value) == 1, null);
                        }
                        else if (property.PropertyType == typeof(DateTime))
                        {
                            // The pattern is the one TorlanoXmlWriter uses; any other layout
                            // throws FormatException, and a null provider means the current
                            // culture.
                            property.SetValue(obj, DateTime.ParseExact(value, "yyyy-MM-dd HH:mm:ss", null), null);
                        }
                        else if (property.PropertyType == typeof(char))
                        {
                            property.SetValue(obj, char.Parse(value), null);
                        }
                        else
                        {
                            // Only int, string, bool, DateTime and char are converted. Any other
                            // property type with a present, non-sentinel value aborts the whole
                            // parse, for example a double or int? property.
                            throw new Exception("Unbekannter XML-Datentyp '" + property.PropertyType.Name + "'");
                        }
                        
                    }
                }
            }
            return obj;
        }
    }
}
