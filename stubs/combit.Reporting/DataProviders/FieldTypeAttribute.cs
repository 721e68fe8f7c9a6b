// Stand-in for List & Label (combit.Reporting): marks how the designer treats a property.
using System;

namespace combit.Reporting.DataProviders
{
    [AttributeUsage(AttributeTargets.Property)]
    public class FieldTypeAttribute : Attribute
    {
        public FieldTypeAttribute(LlFieldType fieldType)
        {
            FieldType = fieldType;
        }

        public LlFieldType FieldType { get; }
    }
}
