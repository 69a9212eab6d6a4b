/*
 * Client-side notification model carrying content, delivery state, read flag and free-form
 * metadata; a new instance starts unread, unsent, in Draft state and stamped with the current
 * time.
 */
using GALREVAN.Framework.Entities.Metadata;

using GALREVAN.NotificationService.Enums;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace GALREVAN.NotificationService.Client.Models
{
    public class Notification : IMetadataObject
    {
        /// <summary>
        /// ApplicationId is a string here, unlike the Guid on the request models.
        /// </summary>
        [Required]
        public string ApplicationId { get; set; }
        public string Id { get; set; }
        public string OwnerId { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Icon { get; set; }
        public NotificationState State { get; set; }
        public bool IsSentToDevices { get; set; }
        public DateTime CreatedAt { get; set; }
        public string ObjectId { get; set; }
        public string Module { get; set; }
        public bool IsRead { get; set; }
        public Dictionary<string, string> Metadata { get; set; }
        public object MetadataContent { get; set; }
        public string MetaContentType { get; set; }
        public string SearchKeywords { get; set; }

        public Notification()
        {
            IsRead = false;
            IsSentToDevices = false;
            State = NotificationState.Draft;
            // DateTime.Now is local machine time, not UTC, so values created in different time
            // zones don't compare directly.
            CreatedAt = DateTime.Now;
        }
    }
}
