/*
 * Defines a sealed entity that adds a settable Title string to BaseEntity.
 */
using App.Messaging;

namespace App.Publishing
{
    public sealed class CreditPackage : BaseEntity
    {
        public string Title { get; set; }
    }
}
