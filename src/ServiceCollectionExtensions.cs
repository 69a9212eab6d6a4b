/*
 * Registers the notification client with dependency injection: settings bound once from
 * configuration as a singleton, plus a scoped client and sender.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using GALREVAN.NotificationService.Sender;

using System;

namespace GALREVAN.NotificationService.Client
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Kept under the old name; it only delegates to RegisterNotificationClientComponents.
        /// </summary>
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
            // Bound once at registration; a missing NotificationServiceSettings section gives
            // null, which is what the singleton then resolves to.
            var settings = configuration.GetSection("NotificationServiceSettings")
                .Get<NotificationServiceSettings>();
            // The factory returns the same bound instance on every resolution.
            services.AddSingleton(typeof(NotificationServiceSettings), _ => settings);

            // Scoped; each call sets its headers on its own request, so calls within one scope
            // don't share them.
            services.AddScoped<INotificationClient, NotificationClient>();
            services.AddScoped<INotificationSender, NotificationClientSender>();
            return services;
        }
    }
}
