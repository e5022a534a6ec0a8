/*
 * Extends the brief book model with detail fields: description, file type, a link, checksum
 * strings and a chapter list.
 */
namespace App.Publishing
{
    using App.Configuration;
    using Elsaria.Core.Domain.Catalog;
    using System;
    using System.Collections.Generic;

    public sealed class BookDetails : BookBrief
    {
        public BookDetails()
        {
            // Starts empty so chapters can be added at once, though the public setter may still
            // replace it.
            TableOfContent = new List<ChapterEntry>();
        }
        public int CurrentUserRate { get; set; }
        public string Description { get; set; }
        public string Extension { get; set; }
        public string Type { get; set; }
        public string LinkTitle { get; set; }
        public string LinkUrl { get; set; }
        public string Crc { get; set; }
        public string CrcForSample { get; set; }
        public IList<ChapterEntry> TableOfContent { get; set; }
    }
}
