/*
 * Adapts INotificationClient to the INotificationSender interface, so sends resolve to calls on
 * the remote service.
 */
using GALREVAN.Framework.Business;
using GALREVAN.NotificationService.Entities;
using GALREVAN.NotificationService.Models;
using GALREVAN.NotificationService.Sender;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.NotificationService.Client
{
    public class NotificationClientSender : INotificationSender
    {
        private readonly INotificationClient _client;

        public NotificationClientSender(INotificationClient client)
        {
            _client = client;
        }

        /// <summary>
        /// The actor argument is not forwarded; the remote call carries only the application id and
        /// request. Virtual so a subclass can add behavior around the call.
        /// </summary>
        public virtual Task<NotificationEntity> SaveAsync(Guid applicationId, NotificationRequestModel notification, RequestUser actor)
        {
            return _client.SaveAsync(applicationId, notification);
        }

        public virtual Task<IEnumerable<NotificationEntity>> SaveAsync(Guid applicationId, NotificationsRequestModel notifications, RequestUser actor)
        {
            return _client.SaveAsync(applicationId, notifications);
        }
    }
}
