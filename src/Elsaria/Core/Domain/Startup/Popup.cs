/*
 * Data holder for a popup prompt: a message, an action and target, and texts for two buttons.
 */
using App.Messaging;

namespace Elsaria.Core.Domain.Startup
{
    public sealed class Popup : BaseEntity
    {
        public string Message { get; set; }

        public string Action { get; set; }

        public string Target { get; set; }

        public string PositiveButton { get; set; }

        public string NegativeButton { get; set; }
    }
}
