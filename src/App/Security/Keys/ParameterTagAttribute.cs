/*
 * Data-free marker attribute for parameters; its constructor does nothing.
 */
using System;

namespace App.Security.Keys
{
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class ParameterTagAttribute : Attribute
    {
        public ParameterTagAttribute()
        {
        }
    }
}
