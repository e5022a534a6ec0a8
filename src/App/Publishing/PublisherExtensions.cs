/*
 * Wraps an entity in a different generic wrapper for each lifecycle step before publishing, so
 * subscribers pick created, updated, deleted or cancelled events by the wrapper type rather than
 * by the entity type.
 */
using App.Messaging;
using Commanding;
using EntityBoxes;

namespace App.Publishing
{
    internal static class PublisherExtensions
    {
        /// <summary>
        /// Only subscribers registered for EntityReference&lt;T&gt; receive this event; subscribers
        /// for T itself do not.
        /// </summary>
        public static void PublishCreated<T>(this IEventPublisher eventPublisher, T entity) where T : BaseEntity
        {
            eventPublisher.PublishEvent(new EntityReference<T>(entity));
        }

        public static void PublishUpdated<T>(this IEventPublisher eventPublisher, T entity) where T : BaseEntity
        {
            eventPublisher.PublishEvent(new EntityBox<T>(entity));
        }

        public static void PublishDeleted<T>(this IEventPublisher eventPublisher, T entity) where T : BaseEntity
        {
            eventPublisher.PublishEvent(new EntityWrapper<T>(entity));
        }

        public static void PublishCancelled<T>(this IEventPublisher eventPublisher, T entity) where T : BaseEntity
        {
            eventPublisher.PublishEvent(new ProtectedEntityHolder<T>(entity));
        }
    }
}
