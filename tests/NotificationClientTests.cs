/*
 * Starts the stub service once for the test class and checks the registered client against it,
 * building a fresh container with in-memory settings for each test. The stub prints each request's
 * path, X-ApplicationId and Authorization to the console, so tests redirect Console to a
 * StringWriter and search that text. A section keyed by the application id is expected to take
 * precedence over NotificationServiceSettings, and a pausing request lets another application's
 * save run in the middle of one.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using GALREVAN.NotificationService.Models;
using GALREVAN.NotificationService.Sender;

using Xunit;

namespace GALREVAN.NotificationService.Client.Tests
{
    /// <summary>
    /// Starts the service stand-in once on a free loopback port.
    /// </summary>
    public sealed class ServiceFixture : IAsyncLifetime
    {
        /// <summary>
        /// Port 0 lets the system pick a free port; tests read Url only after InitializeAsync has
        /// started the app, when Urls holds the port that was actually bound.
        /// </summary>
        public WebApplication App { get; } = Stub.Program.Build("--urls", "http://127.0.0.1:0");
        public string Url => App.Urls.First();

        public Task InitializeAsync() => App.StartAsync();
        public async Task DisposeAsync() => await App.DisposeAsync();
    }

    public class NotificationClientTests : IClassFixture<ServiceFixture>
    {
        // Nothing listens on port 1, so a request that goes to the defaults fails.
        private const string ClosedUrl = "http://127.0.0.1:1";
        /// <summary>
        /// One id for the whole run, shared by every test in the class.
        /// </summary>
        private static readonly Guid ApplicationId = Guid.NewGuid();
        private readonly ServiceFixture _service;

        public NotificationClientTests(ServiceFixture service)
        {
            _service = service;
        }

        /// <summary>
        /// Keys with a colon become sections, so "{ApplicationId}:PublicKey" is PublicKey inside
        /// the section named by that Guid's text; callers dispose the returned scope.
        /// </summary>
        private static IServiceScope Register(Dictionary<string, string> settings)
        {
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(settings).Build();
            var services = new ServiceCollection().AddSingleton<IConfiguration>(configuration);
            return services.RegisterNotificationClientComponents(configuration).BuildServiceProvider().CreateScope();
        }

        private static NotificationRequestModel Request(string title)
        {
            return new NotificationRequestModel { OwnerId = "owner", Title = title, Message = "Hello" };
        }

        /// <summary>
        /// A request whose serialization waits for the test, as a thread that is paused mid-call does.
        /// </summary>
        private sealed class PausingRequest : NotificationRequestModel
        {
            private readonly SemaphoreSlim _paused;
            private readonly SemaphoreSlim _resume;

            public PausingRequest(SemaphoreSlim paused, SemaphoreSlim resume)
            {
                _paused = paused;
                _resume = resume;
                OwnerId = "owner";
                Title = "Title";
            }

            /// <summary>
            /// Serializing the request reads this property: it releases _paused so the test knows
            /// the call has started, then blocks this thread on _resume. Releasing before waiting
            /// keeps the two from deadlocking, and the blocking wait is why the test runs the save
            /// under Task.Run.
            /// </summary>
            public string Pause
            {
                get
                {
                    _paused.Release();
                    _resume.Wait();
                    return null;
                }
            }
        }

        [Fact]
        public async Task SaveAsync_UsesTheApplicationsOwnSection()
        {
            var otherApplicationId = Guid.NewGuid();
            using var scope = Register(new()
            {
                ["NotificationServiceSettings:ServiceBaseUrl"] = ClosedUrl,
                [$"{ApplicationId}:ServiceBaseUrl"] = _service.Url,
                [$"{ApplicationId}:PublicKey"] = "application-key",
                [$"{otherApplicationId}:ServiceBaseUrl"] = _service.Url,
                [$"{otherApplicationId}:PublicKey"] = "other-key",
            });
            var serviceLog = new StringWriter();
            Console.SetOut(serviceLog);
            var client = scope.ServiceProvider.GetRequiredService<INotificationClient>();
            var paused = new SemaphoreSlim(0);
            var resume = new SemaphoreSlim(0);

            // Another application's save runs on the same client while this one is paused.
            var saving = Task.Run(() => client.SaveAsync(ApplicationId, new PausingRequest(paused, resume)));
            // From here until resume is released, the first save is held mid-serialization while
            // the second application's save runs to completion.
            await paused.WaitAsync();
            await client.SaveAsync(otherApplicationId, Request("Title"));
            resume.Release();
            var saved = await saving;

            Assert.NotEqual(Guid.Empty, saved.Id);
            Assert.Equal(ApplicationId, saved.ApplicationId);
            Assert.Equal("Title", saved.Title);
            // The paused request still carried its own id and key although the other application's
            // save ran between its start and its send; the defaults would have sent it to the
            // closed port.
            Assert.Contains($"X-ApplicationId: {ApplicationId} Authorization: Bearer application-key", serviceLog.ToString());
        }

        [Fact]
        public async Task SaveAsync_WithoutASection_UsesTheDefaults()
        {
            // Only the default section exists, and it points at the live stub, so a saved result
            // shows the defaults were used.
            using var scope = Register(new() { ["NotificationServiceSettings:ServiceBaseUrl"] = _service.Url });

            var saved = await scope.ServiceProvider.GetRequiredService<INotificationClient>().SaveAsync(ApplicationId, Request("Title"));

            Assert.Equal(ApplicationId, saved.ApplicationId);
        }

        [Fact]
        public async Task SaveAsync_WithAnEmptyTitle_ThrowsTheServicesMessage()
        {
            using var scope = Register(new() { ["NotificationServiceSettings:ServiceBaseUrl"] = _service.Url });

            var client = scope.ServiceProvider.GetRequiredService<INotificationClient>();

            // xUnit's ThrowsAsync<Exception> passes only for that exact type, not a subclass, and
            // the message must be the one the stub returns with BadRequest.
            var error = await Assert.ThrowsAsync<Exception>(() => client.SaveAsync(ApplicationId, Request("")));
            var manyError = await Assert.ThrowsAsync<Exception>(() => client.SaveAsync(ApplicationId, new NotificationsRequestModel { OwnerIds = new() { "owner" }, Title = "" }));

            Assert.Equal("Title is required.", error.Message);
            Assert.Equal("Title is required.", manyError.Message);
        }

        [Fact]
        public async Task Sender_SavesOneNotificationPerOwner_WithTheApplicationsOwnSection()
        {
            // No default section: the application's own section alone must do.
            using var scope = Register(new()
            {
                [$"{ApplicationId}:ServiceBaseUrl"] = _service.Url,
                [$"{ApplicationId}:PublicKey"] = "application-key",
            });
            var serviceLog = new StringWriter();
            Console.SetOut(serviceLog);
            // The stub answers in OwnerIds order, so the assertion on the result also checks that
            // the sender keeps that order.
            var request = new NotificationsRequestModel { ApplicationId = ApplicationId, OwnerIds = new() { "first", "second" }, Title = "Title", Message = "Hello" };

            var saved = await scope.ServiceProvider.GetRequiredService<INotificationSender>().SaveAsync(ApplicationId, request, null);

            Assert.Equal(new[] { "first", "second" }, saved.Select(notification => notification.OwnerId));
            // "many-users" ends the request path, so this matches only the many-owner post.
            Assert.Contains($"many-users X-ApplicationId: {ApplicationId} Authorization: Bearer application-key", serviceLog.ToString());
        }
    }
}
