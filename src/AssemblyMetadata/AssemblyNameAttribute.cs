/*
 * Assembly-level attribute holding one name string, set only by its constructor; several may be
 * applied to the same assembly, each keeping its own name, null included.
 */
using System;
using System.Diagnostics;

namespace AssemblyMetadata
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal sealed class AssemblyNameAttribute : Attribute
    {
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private string nameValue;

        public AssemblyNameAttribute(string name)
        {
            this.Name = name;
        }

        public string Name
        {
            get
            {
                return this.nameValue;
            }
            private set
            {
                this.nameValue = value;
            }
        }
    }
}
