/*
 * Checks service rules directly, without the app's screens: token validity in SecurityService, and
 * how UserService and EventService answer null or failed network responses. QueuedNetwork plays
 * back responses in the order they were queued. Each service call takes exactly one response, so
 * every Answer list must match the order of the calls that follow it. The cached-data tests first
 * load good data, then send only failures, and check that the first data is still cached.
 */
using System.Net.Http;
using BellaTro.Enumerations;
using BellaTro.Models.API;
using BellaTro.Models.API.Request;
using BellaTro.Models.API.Response;
using BellaTro.Models.API.Response.Authentication;
using BellaTro.Models.API.Response.Event;
using BellaTro.Models.API.Response.Internal;
using BellaTro.Models.API.Response.Profile;
using BellaTro.Services;
using BellaTro.Services.Interfaces;
using Xamarin.Essentials;
using Xunit;

namespace BellaTro.Tests;

/// <summary>The rules and error paths under the jobs that no job test takes.</summary>
public class ServiceRuleTests
{
    [Fact]
    public void SecurityService_TokenIsValidOnlyWhileStoredAndUnexpired()
    {
        // Clears tokens that earlier tests stored, so the first check starts with no authorization
        // token; the assembly turns off parallel test runs, so no other test touches storage
        // meanwhile.
        SecureStorage.RemoveAll();
        var security = new SecurityService();
        Assert.False(security.IsTokenValidAsync(ESITokenTypes.Authorization).Result);

        // One token expires five minutes ahead and one expired five minutes ago, so validity needs
        // both a stored token and a future expiry.
        security.SetTokenAsync("signed-in", DateTime.UtcNow.AddMinutes(5), ESITokenTypes.Authorization).Wait();
        security.SetTokenAsync("stale", DateTime.UtcNow.AddMinutes(-5), ESITokenTypes.Refresh).Wait();
        Assert.True(security.IsTokenValidAsync(ESITokenTypes.Authorization).Result);
        Assert.False(security.IsTokenValidAsync(ESITokenTypes.Refresh).Result);
        // No token was ever set for None, so it is reported invalid like a missing one.
        Assert.False(security.IsTokenValidAsync(ESITokenTypes.None).Result);

        security.RemoveToken(ESITokenTypes.Authorization);
        Assert.False(security.IsTokenValidAsync(ESITokenTypes.Authorization).Result);
    }

    [Fact]
    public void UserService_NullOrFailedResponseGivesTheFallbackOrTheServersMessage()
    {
        var network = new QueuedNetwork();
        var users = new UserService(null, network, new SecurityService(), null);
        var profile = new ProfileModel();

        // Each pair of answers is used in order: null makes the service return its own fallback
        // text, and the failed model makes it return the message from Errors.
        network.Answer(null, Failed<LoginResponseModel>());
        Assert.Equal((false, "Invalid username or password."), users.LoginUserAsync("1", "2").Result);
        Assert.Equal((false, "Refused."), users.LoginUserAsync("1", "2").Result);

        network.Answer(null, Failed<RegisterResponseModel>());
        Assert.Equal((false, "Unable to register your account at this time."), users.RegisterUserAsync(profile).Result);
        Assert.Equal((false, "Refused."), users.RegisterUserAsync(profile).Result);

        // Written out in full because the Profile and Event namespaces, both imported, each define
        // an UpdateResponseModel.
        network.Answer(null, Failed<BellaTro.Models.API.Response.Profile.UpdateResponseModel>());
        Assert.Equal((false, "Unable to update your profile at this time."), users.UpdateUserProfileAsync(profile).Result);
        Assert.Equal((false, "Refused."), users.UpdateUserProfileAsync(profile).Result);

        network.Answer(null, Failed<APIResponseModelBase>());
        Assert.Equal((false, "Unable to reset your password at this time."), users.ResetUserPasswordAsync("1").Result);
        Assert.Equal((false, "Refused."), users.ResetUserPasswordAsync("1").Result);
    }

    [Fact]
    public void UserService_FailedLoadsKeepTheCachedStatesAndProfile()
    {
        var network = new QueuedNetwork();
        var users = new UserService(null, network, new SecurityService(), null);

        // The three loads take one success, then null, then a failure, in that order; only the
        // first should change the cached list.
        network.Answer(new GetStatesResponseModel { Success = true, States = new List<StateModel> { new StateModel { StateId = 1, StateName = "Virginia" } } },
                       null, Failed<GetStatesResponseModel>());
        for (var load = 0; load < 3; load++)
            users.LoadStatesAsync().Wait();
        Assert.Equal("Virginia", users.GetStates().Single().StateName);

        network.Answer(new InformationResponseModel { Success = true, Profile = new ProfileModel { FirstName = "Alex", StateId = 1 } },
                       null, Failed<InformationResponseModel>());
        for (var load = 0; load < 3; load++)
            users.LoadUserProfileAsync().Wait();
        // The API's state 1 comes back as the picker's index 0, however often the profile is read.
        users.GetUserProfile();
        var cached = users.GetUserProfile();
        // The profile keeps the name from the first load, and its state has moved from the API's 1
        // to index 0.
        Assert.Equal(("Alex", 0), (cached.FirstName, cached.StateId));
    }

    [Fact]
    public void EventService_FailedLoadsAndUpdatesKeepTheCachedLists()
    {
        var network = new QueuedNetwork();
        var events = new EventService(network);
        // The available answer is queued first because LoadAvailableEventsAsync runs before
        // LoadRequestedEventsAsync.
        network.Answer(new AvailableResponseModel { Success = true, Events = new List<AvailableEventModel> { new AvailableEventModel { EventId = 1 } } },
                       new RequestedResponseModel { Success = true, Events = new List<RequestedEventModel> { new RequestedEventModel { EventId = 2 } } });
        events.LoadAvailableEventsAsync().Wait();
        events.LoadRequestedEventsAsync().Wait();

        // The first pass of the loop gets null for both loads, and the second pass gets the two
        // failed models in the same call order.
        network.Answer(null, null, Failed<AvailableResponseModel>(), Failed<RequestedResponseModel>());
        for (var load = 0; load < 2; load++)
        {
            events.LoadAvailableEventsAsync().Wait();
            events.LoadRequestedEventsAsync().Wait();
        }

        // RequestEventAsync takes the null, CancelEventAsync the failed event update and
        // UpdateEventCommentAsync the failed comment update; each returns false.
        network.Answer(null, Failed<BellaTro.Models.API.Response.Event.UpdateResponseModel>(), Failed<UpdateCommentResponseModel>());
        Assert.False(events.RequestEventAsync(1).Result);
        Assert.False(events.CancelEventAsync(2).Result);
        Assert.False(events.UpdateEventCommentAsync(2, "Late.").Result);

        // After every failed load and update, each list still holds only the event from the first
        // load.
        Assert.Equal(1, events.GetAvailableEvents().Single().EventId);
        Assert.Equal(2, events.GetRequestedEvents().Single().EventId);
    }

    /// <summary>
    /// Builds a response of any model type with Success false and one error whose message is
    /// "Refused."; the new() constraint lets it create each type.
    /// </summary>
    static T Failed<T>() where T : APIResponseModelBase, new() =>
        new T { Success = false, Errors = new List<APIErrorModelBase> { new APIErrorModelBase { Message = "Refused." } } };

    /// <summary>Answers each typed request with the next queued response; null stands for a failed call.</summary>
    sealed class QueuedNetwork : INetworkService
    {
        /// <summary>
        /// One FIFO queue is shared by every request type, so the order across services matters,
        /// not the type.
        /// </summary>
        readonly Queue<APIResponseModelBase> _responses = new();

        public void Answer(params APIResponseModelBase[] responses)
        {
            foreach (var response in responses)
                _responses.Enqueue(response);
        }

        /// <summary>
        /// The cast is checked only at run time. A response queued for the wrong call throws
        /// InvalidCastException, null passes through as a null result, and an empty queue makes
        /// Dequeue throw.
        /// </summary>
        public Task<U> SendRequest<T, U>(T RequestModel) where T : APIRequestModelBase where U : APIResponseModelBase =>
            Task.FromResult((U)_responses.Dequeue());

        /// <summary>
        /// The raw HTTP overload throws, so any tested path that reached it would fail the test.
        /// </summary>
        public Task<HttpResponseMessage> SendRequest(HttpMethod Method, Uri Url, ByteArrayContent Content = null, ESITokenTypes TokenType = ESITokenTypes.None, Dictionary<string, string> Headers = null) =>
            throw new NotSupportedException();

        /// <summary>
        /// Reports that no update is needed.
        /// </summary>
        public Task<bool> UpdateRequired() => Task.FromResult(false);
    }
}
