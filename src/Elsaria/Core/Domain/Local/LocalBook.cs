/*
 * Extends the catalog book summary with local timestamps for last open, modification and save,
 * plus a flag recording sync state.
 */
using System;
using Elsaria.Core.Domain.Catalog;

namespace Elsaria.Core.Domain.Local
{
    public sealed class LocalBook : BookBrief
    {
        public LocalBook()
        {
        }

        public DateTime LastOpenDateTime { get; set; }

        public DateTime LastModificationDateTime { get; set; }

        public DateTime LastSaveDateTime { get; set; }

        public bool Synced { get; set; }
    }
}
