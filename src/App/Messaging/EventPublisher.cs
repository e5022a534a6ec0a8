/*
 * Delivers an event to each subscriber the registry returns for the event's type, calling the
 * handlers one after another on the publishing thread.
 */
using System.Linq;
using App.Publishing;
using BannerPresentation;

namespace App.Messaging
{
    internal sealed class EventPublisher : IEventPublisher
    {
        private readonly ISubscriptionRegistry _subscriptionService;

        public EventPublisher(ISubscriptionRegistry subscriptionService)
        {
            _subscriptionService = subscriptionService;
        }

        public void PublishEvent<T>(T e)
        {
            var handlers = _subscriptionService.GetSubscribers<T>();
            // The subscribers are copied to a list before iterating; an exception from one handler
            // stops delivery to the rest.
            handlers.ToList().ForEach(x => Notify(x, e));
        }

        protected void Notify<T>(IEventSubscriber<T> eventHandler, T eventMessage)
        {
            eventHandler.HandleEvent(eventMessage);
        }
    }
}
