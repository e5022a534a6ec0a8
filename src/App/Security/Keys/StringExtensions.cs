namespace App.Security.Keys
{
    using Elsaria.Core.Domain.Catalog;
    using Elsaria.Core.Domain.Local;
    using System;

    internal static class StringExtensions
    {
        public static string Truncate(this string source, int length = 35)
        {
            if (source.Length > length)
                source = String.Format("{0}...", source.Substring(0, length));
            return source;
        }
    }
}
