/*
 * Settings for the notification client, with every member inherited from BaseServiceSettings.
 */
using GALREVAN.Framework.ServiceClient.Configs;


namespace GALREVAN.NotificationService.Client
{
    public class NotificationServiceSettings : BaseServiceSettings
    {
        public NotificationServiceSettings()
        { }
    }
}
