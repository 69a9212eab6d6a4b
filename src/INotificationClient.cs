/*
 * Contract for calls to the remote notification service: saving one notification or a batch for an
 * application, and a paged keyword search.
 */
using GALREVAN.Framework.Common;
using GALREVAN.NotificationService.Client.Models;
using GALREVAN.NotificationService.Entities;
using GALREVAN.NotificationService.Models;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.NotificationService.Client
{
    public interface INotificationClient
    {
        Task<NotificationEntity> SaveAsync(Guid applicationId, NotificationRequestModel notification);
        Task<IEnumerable<NotificationEntity>> SaveAsync(Guid applicationId, NotificationsRequestModel notifications);
        /// <summary>
        /// Its NotificationClient implementation throws NotSupportedException here.
        /// </summary>
        Task<Pagination<Notification>> SearchAsync(string keyword, string objectType, int pageSize, int currentPage);
    }
}
