/*
 * Method-only marker attribute that carries no values or behaviour.
 */
using System;

namespace AppServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class MethodFlagAttribute : Attribute
    {
    }
}
