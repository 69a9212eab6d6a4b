using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using GALREVAN.NotificationService.Sender;

using System;

namespace GALREVAN.NotificationService.Client
{
    public static class ServiceCollectionExtensions
    {
        [Obsolete("Use RegisterNotificationClientComponents instead.")]
        public static IServiceCollection RegisterNotificationServiceComponents(
            this IServiceCollection services,
            IConfiguration configuration)
        {
            return RegisterNotificationClientComponents(services, configuration);
        }

        public static IServiceCollection RegisterNotificationClientComponents(
            this IServiceCollection services,
            IConfiguration configuration)
        {
            // If the section is missing, Get returns null and null is registered as the singleton,
            // so the default settings fed to NotificationClient are null.
            var settings = configuration.GetSection("NotificationServiceSettings")
                .Get<NotificationServiceSettings>();
            services.AddSingleton(typeof(NotificationServiceSettings), settings);

            // Scoped, so each scope gets a client whose default headers are mutated per call;
            // concurrent calls within one scope share those headers.
            services.AddScoped<INotificationClient, NotificationClient>();
            services.AddScoped<INotificationSender, NotificationClientSender>();
            return services;
        }
    }
}
