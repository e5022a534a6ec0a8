/*
 * Empty marker attribute with no data, applicable only to properties.
 */
using System;

namespace Api.Device
{
    [
      AttributeUsage(AttributeTargets.Property)
    ]
    internal sealed class PropertyTagAttribute : Attribute
    {
    }
}
