/*
 * Marks a property with a TorlanoXmlIgnoreType; TorlanoXmlWriter.WriteBusiness skips a property
 * whose type is Write or Both.
 */
using System;

namespace ObneVia.Utils.Xml
{
    [AttributeUsage(AttributeTargets.Property)]
    public class TorlanoXmlIgnoreAttribute : Attribute
    {
        private readonly TorlanoXmlIgnoreType _ignoreType;

        public TorlanoXmlIgnoreType IgnoreType
        {
            get { return _ignoreType; }
        }

        public TorlanoXmlIgnoreAttribute(TorlanoXmlIgnoreType ignoreType)
        {
            _ignoreType = ignoreType;
        }
    }
}
