/*
 * Mutable pair of an item id and a title, with no validation.
 */
using System.Diagnostics;

namespace App.Publishing
{
    internal sealed class ItemInfo
    {
        /// <summary>
        /// Defaults to 0, and the title to null, until set, so an unset item looks the same as one
        /// with id 0.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private int id;

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private string title;

        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
            }
        }
    }
}
