/*
 * Sends notifications to the remote service over HTTP, choosing the URL and bearer key per
 * application. Each save builds its own request: BuildUrl and AddApplicationHeaders both go
 * through GetSettings, which reads a configuration entry keyed by the application id and falls
 * back to the injected settings. The JSON body is posted through the base class's Client, and
 * success is read from the Code field inside the response body rather than from the HTTP status.
 */
using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Configuration;
using GALREVAN.Framework.ServiceClient;
using GALREVAN.NotificationService.Client.Models;
using GALREVAN.NotificationService.Entities;
using GALREVAN.NotificationService.Models;

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace GALREVAN.NotificationService.Client
{
    public class NotificationClient : BaseServiceClient, INotificationClient
    {
        private readonly IConfiguration _configuration;
        private readonly NotificationServiceSettings _notificationServiceSettings;

        public NotificationClient(IConfiguration configuration, NotificationServiceSettings notificationServiceSettings) : base(notificationServiceSettings)
        {
            _configuration = configuration;
            _notificationServiceSettings = notificationServiceSettings;
        }

        /// <summary>
        /// Posts one notification and returns the saved entity, or null when the response carries
        /// no data; throws when the body's Code isn't 200.
        /// </summary>
        public async Task<NotificationEntity> SaveAsync(Guid applicationId, NotificationRequestModel notification)
        {

            // Per-application settings are looked up here, and again inside AddApplicationHeaders, so
            // the URL and the bearer key come from the same configuration entry.
            string url = BuildUrl(applicationId, "/v1/notifications");
            var request = new HttpRequestMessage(HttpMethod.Post, url);
            AddApplicationHeaders(applicationId, request);
            // An empty ApplicationId on the request is filled from the argument, which changes the
            // caller's object.
            if (notification.ApplicationId == Guid.Empty)
            {
                notification.ApplicationId = applicationId;
            }
            // Default serializer settings keep the C# property names, whereas the batch path sends
            // camelCase.
            var data = new StringContent(JsonConvert.SerializeObject(notification), Encoding.UTF8, "application/json");
            request.Content = data;

            var response = await Client.SendAsync(request);
            var respString = await response.Content.ReadAsStringAsync();
            // The body is parsed twice: first as a bare Response to check Code, then as
            // ResponseObject for the data. An empty body parses to null and so throws here, with a
            // null message.
            var resp = JsonConvert.DeserializeObject<Response>(respString);
            if (resp == null || (int)resp.Code != 200)
            {
                throw new Exception(resp?.Message);
            }

            var model = JsonConvert.DeserializeObject<ResponseObject<NotificationEntity>>(respString);
            if (model == null || model.Data == null)
            {
                return null;
            }
            return model.Data;
        }

        /// <summary>
        /// Posts one request for many users and returns the entities the service sends back, or
        /// null if Data is missing.
        /// </summary>
        public async Task<IEnumerable<NotificationEntity>> SaveAsync(Guid applicationId, NotificationsRequestModel notifications)
        {
            string url = BuildUrl(applicationId, "/v1/notifications/many-users");
            var request = new HttpRequestMessage(HttpMethod.Post, url);
            AddApplicationHeaders(applicationId, request);
            var data = new StringContent(JsonConvert.SerializeObject(notifications, new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() }), Encoding.UTF8, "application/json");
            request.Content = data;

            var response = await Client.SendAsync(request);
            var respString = await response.Content.ReadAsStringAsync();
            // As in the single-user path, success means the body's own Code is 200.
            var model = JsonConvert.DeserializeObject<ResponseList<NotificationEntity>>(respString);
            if (model == null || (int)model.Code != 200)
            {
                throw new Exception(model?.Message);
            }
            if (model.Data == null)
            {
                return null;
            }
            return model.Data;
        }

        /// <summary>
        /// Search isn't available through this client; callers get NotSupportedException thrown
        /// synchronously, not a faulted task.
        /// </summary>
        public Task<Pagination<Notification>> SearchAsync(string keyword, string objectType, int pageSize, int currentPage)
        {
            throw new NotSupportedException();
        }

        private void AddApplicationHeaders(Guid applicationId, HttpRequestMessage request)
        {
            var settings = GetSettings(applicationId);
            // The headers go on this request alone, not on the shared Client's default headers, so
            // a concurrent call for another application can't change them.
            request.Headers.Add("X-ApplicationId", applicationId.ToString());
            request.Headers.Add("Authorization", $"Bearer {settings.PublicKey}");
        }

        private string BuildUrl(Guid applicationId, string url)
        {
            var settings = GetSettings(applicationId);
            return settings.ServiceBaseUrl + url;
        }

        /// <summary>
        /// The entry is named by the Guid's string form; when that lookup yields null, the settings
        /// injected at construction serve the application.
        /// </summary>
        private NotificationServiceSettings GetSettings(Guid applicationId)
        {
            var settings = _configuration.GetSetting<NotificationServiceSettings>(applicationId.ToString());
            return settings ?? _notificationServiceSettings;
        }
    }
}
