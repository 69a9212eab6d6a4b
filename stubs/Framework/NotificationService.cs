// Stand-in for the notification service's shared types: only the members that the client and the
// service stand-in use.
using GALREVAN.Framework.Business;
using GALREVAN.NotificationService.Entities;
using GALREVAN.NotificationService.Models;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.NotificationService.Models
{
    public class NotificationRequestModel
    {
        public Guid ApplicationId { get; set; }
        public string OwnerId { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
    }

    public class NotificationsRequestModel
    {
        public Guid ApplicationId { get; set; }
        public List<string> OwnerIds { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
    }
}

namespace GALREVAN.NotificationService.Entities
{
    /// <summary>
    /// A saved notification as the service returns it.
    /// </summary>
    public class NotificationEntity
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string OwnerId { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
    }
}

namespace GALREVAN.NotificationService.Enums
{
    public enum NotificationState
    {
        Draft
    }
}

namespace GALREVAN.NotificationService.Sender
{
    public interface INotificationSender
    {
        Task<NotificationEntity> SaveAsync(Guid applicationId, NotificationRequestModel notification, RequestUser actor);
        Task<IEnumerable<NotificationEntity>> SaveAsync(Guid applicationId, NotificationsRequestModel notifications, RequestUser actor);
    }
}
