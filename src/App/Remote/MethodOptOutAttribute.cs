/*
 * Empty marker attribute with no data, applicable only to methods.
 */
using System;

namespace App.Remote
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class MethodOptOutAttribute : Attribute
    {
    }
}
