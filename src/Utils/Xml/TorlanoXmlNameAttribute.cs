/*
 * Holds the column name a property maps to, matched against the c element's n attribute by
 * TorlanoXmlParser and TorlanoXmlWriter.
 */
using System;

namespace ObneVia.Utils.Xml
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class TorlanoXmlNameAttribute : Attribute
    {
        private readonly string _name;

        public string Name
        {
            get { return _name; }
        }

        public TorlanoXmlNameAttribute(string name)
        {
            _name = name;
        }
    }
}
