/*
 * Marker attribute holding no data, allowed only on methods.
 */
using System;

namespace App.Security.Keys
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class MethodTagAttribute : Attribute
    {
    }
}
