/*
 * Plain data holder for a session value, logout and beta-message flags, ids to delete, and a popup
 * to show.
 */
using System.Collections.Generic;
using Elsaria.Core.Domain.Startup;

namespace App.Publishing
{
    public sealed class SessionState
    {
        public string Session { get; set; }
        public bool ForceLogout { get; set; }
        public bool ShowBetaVersionMessage { get; set; }
        public IEnumerable<int> ToDeleteIds { get; set; }
        public Popup Popup { get; set; }
    }
}
