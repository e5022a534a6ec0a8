using App.Messaging;
using BannerPresentation;
using App.Security.Keys;
using App.Publishing.Tellelor;

namespace App.Extensions
{
    internal sealed partial class RequestClient : INetworkService
    {
        internal readonly ILocalDataStore localData;

        private readonly ITwoKeyEncryptor twoKeyEncryptor;

        private string requestUrl = "http://api.bookstore.example/api/request?data=";

        public RequestClient(ITwoKeyEncryptor twoKeyEncryptor, ILocalDataStore localData)
        {
            this.twoKeyEncryptor = twoKeyEncryptor;
            this.localData = localData;
        }

        internal enum RequestOption
        {
            Option0,
            Option1,
            Option2,
            Option3,
            Option4,
            Option5
        }
    }
}
