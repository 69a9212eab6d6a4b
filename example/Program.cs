/*
 * Reads appsettings.json from the program's base directory, registers the notification client in a
 * DI container, then saves the same title and message twice: once through INotificationClient for
 * the first owner only, and once through INotificationSender for every owner. Each result is
 * printed as JSON, and an exception inside the try prints only its message.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using Newtonsoft.Json;

using GALREVAN.NotificationService.Models;
using GALREVAN.NotificationService.Sender;

using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace GALREVAN.NotificationService.Client.Example
{
    /// <summary>
    /// Usage: dotnet run --project example -- applicationId title message ownerId...
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var configuration = new ConfigurationBuilder()
                .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))
                .Build();
            var services = new ServiceCollection().AddSingleton<IConfiguration>(configuration);
            using var scope = services.RegisterNotificationClientComponents(configuration).BuildServiceProvider().CreateScope();

            var applicationId = Guid.Parse(args[0]);
            // Every argument after the third is an owner id, so "id Hi Hello a b" gives ["a",
            // "b"]; with no fourth argument ownerIds[0] throws and only that message is printed.
            var ownerIds = args.Skip(3).ToList();
            try
            {
                var one = new NotificationRequestModel { OwnerId = ownerIds[0], Title = args[1], Message = args[2] };
                var saved = await scope.ServiceProvider.GetRequiredService<INotificationClient>().SaveAsync(applicationId, one);
                Console.WriteLine(JsonConvert.SerializeObject(saved));

                var many = new NotificationsRequestModel { ApplicationId = applicationId, OwnerIds = ownerIds, Title = args[1], Message = args[2] };
                // The sender is called with a null actor.
                var savedMany = await scope.ServiceProvider.GetRequiredService<INotificationSender>().SaveAsync(applicationId, many, null);
                Console.WriteLine(JsonConvert.SerializeObject(savedMany));
            }
            catch (Exception error)
            {
                Console.WriteLine(error.Message);
            }
        }
    }
}
