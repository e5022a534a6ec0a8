/*
 * Sends request properties to a remote endpoint and turns the reply into an ApiResponse or a
 * StoreException. SendData adds the stored user's token, serializes the dictionary to JSON,
 * encrypts it with the second key and sends the URL-escaped result in a blocking GET.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Api.RequestKeys;
using App.Messaging;
using App.Providers;
using Elsaria.Data.Api;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BannerPresentation;
using App.Security.Keys;
using App.Publishing;

namespace App.Extensions
{
    internal sealed partial class RequestClient : INetworkService
    {
        internal readonly ILocalDataStore localData;

        private readonly ITwoKeyEncryptor twoKeyEncryptor;

        /// <summary>
        /// The payload is appended directly, so this URL must end exactly where the data value
        /// begins.
        /// </summary>
        private string requestUrl = Environment.GetEnvironmentVariable("ELSARIA_API_URL") ?? "http://api.bookstore.example/api/request?data=";

        /// <summary>
        /// Shared by every instance so connections are reused.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient();

        public RequestClient(ITwoKeyEncryptor twoKeyEncryptor, ILocalDataStore localData)
        {
            this.twoKeyEncryptor = twoKeyEncryptor;
            this.localData = localData;
        }

        /// <summary>
        /// Sends the properties, with the user's token, encrypted with the second key; a failed call throws
        /// a StoreException carrying the server's message.
        /// </summary>
        public ApiResponse<string> SendData(IDictionary<string, object> properties)
        {
            var user = localData.User;
            // Mutates the caller's dictionary; an existing token entry is kept.
            if (user != null && !properties.ContainsKey(ApiRequestKeys.Token))
                properties.Add(ApiRequestKeys.Token, user.UserDeviceToken);
            var data = twoKeyEncryptor.Encrypt(JsonConvert.SerializeObject(properties), twoKeyEncryptor.SecondKey);
            using (var response = httpClient.GetAsync(requestUrl + Uri.EscapeDataString(data)).GetAwaiter().GetResult())
            {
                var body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                // Non-object bodies leave json null, which skips the status and message checks.
                var json = body.TrimStart().StartsWith("{") ? JObject.Parse(body) : null;
                var message = json?[ApiResponseKeys.Message]?.ToString();
                // Example: a 200 reply with status false and message "x" throws
                // StoreException("x"); a string status "false" is not Boolean and passes.
                if (!response.IsSuccessStatusCode || (json?[ApiResponseKeys.Status]?.Type == JTokenType.Boolean && !(bool)json[ApiResponseKeys.Status]))
                    throw new StoreException(string.IsNullOrEmpty(message) ? response.ReasonPhrase : message);
                return new ApiResponse<string>
                {
                    Result = body,
                    Message = message
                };
            }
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
