/*
 * Finds subscribers by asking the service locator for every registered IEventSubscriber<T>, so the
 * result is whatever the container registered for that event type.
 */
using System.Collections.Generic;
using App.Publishing;
using BannerPresentation;
using Commanding;

namespace App.Subscriptions
{
    internal sealed class SubscriptionRegistry : ISubscriptionRegistry
    {
        public IList<IEventSubscriber<T>> GetSubscribers<T>()
        {
            return ServiceLocator.Current.ResolveAll<IEventSubscriber<T>>();
        }
    }
}
