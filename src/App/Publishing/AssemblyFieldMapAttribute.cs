/*
 * Assembly-level attribute pairing a type string with a field-name string; several may be applied
 * to one assembly, and the values are set only through the constructor.
 */
using System;
using System.Diagnostics;

namespace App.Publishing
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal sealed class AssemblyFieldMapAttribute : Attribute
    {
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private string typeValue;

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private string fieldNameValue;

        /// <summary>
        /// Stores both strings as given, null or empty included, with no validation or lookup of
        /// the named type.
        /// </summary>
        public AssemblyFieldMapAttribute(string type, string fieldName)
        {
            this.Type = type;
            this.FieldName = fieldName;
        }

        public string Type
        {
            get
            {
                return this.typeValue;
            }
            private set
            {
                this.typeValue = value;
            }
        }

        public string FieldName
        {
            get
            {
                return this.fieldNameValue;
            }
            private set
            {
                this.fieldNameValue = value;
            }
        }
    }
}
