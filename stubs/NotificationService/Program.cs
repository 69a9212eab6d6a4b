// Stand-in for the notification service: saves nothing, but answers each post from the request
// as the service does, and prints the headers that it received.
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.NotificationService.Entities;
using GALREVAN.NotificationService.Models;

using System.Net;

namespace GALREVAN.NotificationService.Stub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// Builds the app; args such as --urls http://127.0.0.1:0 are read as on the command line.
        /// </summary>
        public static WebApplication Build(params string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            app.Use((context, next) =>
            {
                var headers = context.Request.Headers;
                Console.WriteLine($"{context.Request.Path} X-ApplicationId: {headers["X-ApplicationId"]} Authorization: {headers.Authorization}");
                return next(context);
            });
            app.MapPost("/v1/notifications", (NotificationRequestModel request) => string.IsNullOrEmpty(request.Title)
                ? TitleRequired()
                : new ResponseObject<NotificationEntity> { Code = HttpStatusCode.OK, Data = Save(request.ApplicationId, request.OwnerId, request.Title, request.Message) });
            app.MapPost("/v1/notifications/many-users", (NotificationsRequestModel request) => string.IsNullOrEmpty(request.Title)
                ? TitleRequired()
                : new ResponseList<NotificationEntity> { Code = HttpStatusCode.OK, Data = request.OwnerIds.Select(ownerId => Save(request.ApplicationId, ownerId, request.Title, request.Message)).ToList() });
            return app;
        }

        private static object TitleRequired()
        {
            return new Response { Code = HttpStatusCode.BadRequest, Message = "Title is required." };
        }

        private static NotificationEntity Save(Guid applicationId, string ownerId, string title, string message)
        {
            return new NotificationEntity { Id = Guid.NewGuid(), ApplicationId = applicationId, OwnerId = ownerId, Title = title, Message = message };
        }
    }
}
