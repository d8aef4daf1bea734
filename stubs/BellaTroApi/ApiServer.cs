// Stand-in for the app's REST server: one endpoint for each address in the app's NetworkConstants,
// on loopback. Settings come from the command line or the environment: Urls, MinimumAppVersion,
// AuthorizationTokenMinutes, RefreshTokenMinutes, SeedFile.
using System.Net.Http.Headers;
using BellaTro.Models.API.Response;
using BellaTro.Models.API.Response.Authentication;
using BellaTro.Models.API.Response.Event;
using BellaTro.Models.API.Response.Internal;
using BellaTro.Models.API.Response.Profile;
using ProfileUpdateResponseModel = BellaTro.Models.API.Response.Profile.UpdateResponseModel;
using EventUpdateResponseModel = BellaTro.Models.API.Response.Event.UpdateResponseModel;

namespace BellaTroApi;

public record ApiSettings(Version MinimumAppVersion, TimeSpan AuthorizationTokenLifetime, TimeSpan RefreshTokenLifetime, string SeedFile);

public record Credentials(string Username, string Password);
public record EventUpdate(int EventId, bool ShouldWork);
public record CommentUpdate(int EventId, string Comment);

public static class ApiServer
{
    public const string DefaultUrl = "http://127.0.0.1:5080";

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.WebHost.UseUrls(builder.Configuration["Urls"] ?? DefaultUrl);
        var config = builder.Configuration;
        builder.Services.AddSingleton(new ApiSettings(
            Version.Parse(config["MinimumAppVersion"] ?? "1.0.0"),
            TimeSpan.FromMinutes(double.Parse(config["AuthorizationTokenMinutes"] ?? "15")),
            TimeSpan.FromMinutes(double.Parse(config["RefreshTokenMinutes"] ?? "10080")),
            config["SeedFile"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json")));
        builder.Services.AddSingleton<ApiStore>();
        // The app's models are written in PascalCase, as the app reads and writes them.
        builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);

        var app = builder.Build();
        var store = app.Services.GetRequiredService<ApiStore>();
        var api = app.MapGroup("/api");

        api.MapPost("/authentication/login", (Credentials body) => store.Login(body.Username, body.Password));
        api.MapPost("/authentication/refresh", (HttpRequest request) => store.Refresh(BearerToken(request)));
        api.MapPost("/authentication/register", (ProfileRequest body) => store.Register(body));
        api.MapPost("/authentication/resetpassword", (Credentials body) => store.ResetPassword(body.Username));

        api.MapGet("/internal/states", () => new GetStatesResponseModel { Success = true, States = store.States });
        api.MapGet("/internal/update", (HttpRequest request, ApiSettings settings) =>
            AppVersion(request) is Version version && version < settings.MinimumAppVersion ? Results.Ok() : Results.NoContent());
        api.MapGet("/internal/download/apk", () => Results.File(Array.Empty<byte>(), "application/vnd.android.package-archive", "BellaTro.apk"));

        var signedIn = api.MapGroup("").AddEndpointFilter(async (context, next) =>
        {
            var account = store.Authorize(BearerToken(context.HttpContext.Request));
            if (account == null)
                return Results.Json(ApiStore.Fail<APIResponseModelBase>("Unauthorized."), statusCode: StatusCodes.Status401Unauthorized);
            context.HttpContext.Items[nameof(Account)] = account;
            return await next(context);
        });

        signedIn.MapGet("/profile/information", (HttpContext http) =>
            new InformationResponseModel { Success = true, Profile = store.PublicProfile(SignedIn(http)) });
        signedIn.MapGet("/profile/picture", (HttpContext http) =>
            new { Success = true, store.PublicProfile(SignedIn(http)).ProfilePictureBase64 });
        signedIn.MapPost("/profile/update", (HttpContext http, ProfileRequest body) =>
            store.UpdateProfile(SignedIn(http), body) is string error
                ? ApiStore.Fail<ProfileUpdateResponseModel>(error)
                : new ProfileUpdateResponseModel { Success = true, Profile = store.PublicProfile(SignedIn(http)) });

        signedIn.MapGet("/event/available", (HttpContext http) => new AvailableResponseModel { Success = true, Events = store.Available(SignedIn(http)) });
        signedIn.MapGet("/event/requested", (HttpContext http) => new RequestedResponseModel { Success = true, Events = store.Requested(SignedIn(http)) });
        signedIn.MapGet("/event/information/{eventId:int}", (HttpContext http, int eventId) =>
            store.FindEvent(eventId) is ServerEvent e
                ? Results.Ok(new { Success = true, Event = store.Display<BellaTro.Models.API.AvailableEventModel>(e, SignedIn(http)) })
                : Results.Ok(ApiStore.Fail<APIResponseModelBase>("This event no longer exists.")));
        signedIn.MapPost("/event/update", (HttpContext http, EventUpdate body) =>
            store.UpdateEvent(SignedIn(http), body.EventId, body.ShouldWork) is string error
                ? ApiStore.Fail<EventUpdateResponseModel>(error)
                : new EventUpdateResponseModel { Success = true, AvailableEvents = store.Available(SignedIn(http)), RequestedEvents = store.Requested(SignedIn(http)) });
        signedIn.MapPost("/event/updatecomment", (HttpContext http, CommentUpdate body) =>
            store.UpdateComment(SignedIn(http), body.EventId, body.Comment) is string error
                ? ApiStore.Fail<UpdateCommentResponseModel>(error)
                : new UpdateCommentResponseModel { Success = true, AvailableEvents = store.Available(SignedIn(http)), RequestedEvents = store.Requested(SignedIn(http)) });

        return app;
    }

    static Account SignedIn(HttpContext http) => (Account)http.Items[nameof(Account)];

    static string BearerToken(HttpRequest request) =>
        AuthenticationHeaderValue.TryParse(request.Headers.Authorization, out var header) && header.Scheme == "Bearer" ? header.Parameter : null;

    /// <summary>The version in a User-Agent such as "BellaTro/1.0.0", or null.</summary>
    static Version AppVersion(HttpRequest request) =>
        ProductInfoHeaderValue.TryParse(request.Headers.UserAgent.ToString(), out var agent) && Version.TryParse(agent.Product?.Version, out var version)
            ? version : null;
}
