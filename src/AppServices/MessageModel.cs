/*
 * Carries a message's text in an event; the subscriber shows that text through the messenger
 * resolved from the service locator.
 */
using App.Publishing;
using AppServices;

namespace AppServices
{
    internal sealed class MessageModel
    {
        public string Message { get; set; }
    }
}

namespace App.Publishing
{
    internal sealed class MessageRepository : IEventSubscriber<MessageModel>
    {
        public void HandleEvent(MessageModel message)
        {
            Commanding.ServiceLocator.Current.ResolveRequired<Api.Device.IMessenger>().ShowMessage(message.Message);
        }
    }
}
