/*
 * Empty marker attribute with no data that may target any element.
 */
using System;

namespace App.Publishing
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class GeneralTagAttribute : Attribute
    {
    }
}
