/*
 * Names the separate dataobject element a business property is read from or written to, as one row
 * or, for IList properties, as many rows.
 */
using System;

namespace ObneVia.Utils.Xml
{
    [AttributeUsage(AttributeTargets.Property)]
    public class TorlanoXmlObjectAttribute : Attribute
    {
        private readonly string _objectName;

        public string ObjectName
        {
            get { return _objectName; }
        }

        public TorlanoXmlObjectAttribute(string objectName)
        {
            _objectName = objectName;
        }
    }
}
