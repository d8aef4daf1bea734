// Stand-in for the app's REST server: the states, events, accounts, event requests and tokens it
// keeps, in memory, seeded from seed.json. Every answer is worked out from this data.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using BellaTro.Models.API;
using BellaTro.Models.API.Response;
using BellaTro.Models.API.Response.Authentication;
using BellaTro.Models.API.Response.Event;

namespace BellaTroApi;

public class ApiStore
{
    /// <summary>An event added this recently carries the NEW EVENT banner.</summary>
    static readonly TimeSpan NewEventAge = TimeSpan.FromDays(7);

    readonly object _lock = new();
    readonly ApiSettings _settings;
    readonly ILogger<ApiStore> _logger;
    readonly Dictionary<string, IssuedToken> _tokens = new();

    public List<StateModel> States { get; } = new();
    public List<ServerEvent> Events { get; } = new();
    /// <summary>The accounts by telephone.</summary>
    public Dictionary<string, Account> Accounts { get; } = new();

    public ApiStore(ApiSettings settings, ILogger<ApiStore> logger)
    {
        _settings = settings;
        _logger = logger;
        var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(settings.SeedFile));
        var today = DateTime.UtcNow.Date;

        foreach (var name in seed.States)
            States.Add(new StateModel { StateId = States.Count + 1, StateName = name });
        foreach (var e in seed.Events)
        {
            var start = today.AddDays(e.StartsInDays) + TimeSpan.Parse(e.StartTime, CultureInfo.InvariantCulture);
            Events.Add(new ServerEvent(Events.Count + 1, e.EventName, e.VenueName, e.EventAddress, start, start.AddHours(e.Hours),
                                       DateTime.UtcNow.AddDays(-e.AddedDaysAgo), e.EventComments));
        }
        foreach (var a in seed.Accounts)
            Accounts[a.Profile.Username] = new Account(a.Profile, a.Password, new Dictionary<int, string>(a.Requests));
    }

    #region Authentication

    public LoginResponseModel Login(string username, string password)
    {
        lock (_lock)
        {
            if (username == null || !Accounts.TryGetValue(username, out var account) || account.Password != password)
                return Fail<LoginResponseModel>("Invalid telephone number or password.");
            return IssueTokens<LoginResponseModel>(account);
        }
    }

    /// <summary>Takes a valid refresh token and replaces it and the authorization token.</summary>
    public RefreshResponseModel Refresh(string refreshToken)
    {
        lock (_lock)
        {
            var account = Find(refreshToken, TokenKind.Refresh);
            if (account == null)
                return Fail<RefreshResponseModel>("Your session has expired.");
            _tokens.Remove(refreshToken);
            return IssueTokens<RefreshResponseModel>(account);
        }
    }

    /// <summary>The account a valid, unexpired authorization token belongs to, else null.</summary>
    public Account Authorize(string authorizationToken)
    {
        lock (_lock)
            return Find(authorizationToken, TokenKind.Authorization);
    }

    Account Find(string token, TokenKind kind) =>
        token != null && _tokens.TryGetValue(token, out var issued) && issued.Kind == kind && issued.Expiration > DateTime.UtcNow
            ? Accounts.GetValueOrDefault(issued.Username) : null;

    T IssueTokens<T>(Account account) where T : APIResponseModelBase, new()
    {
        var response = new T { Success = true };
        var authorization = Issue(account, TokenKind.Authorization, _settings.AuthorizationTokenLifetime);
        var refresh = Issue(account, TokenKind.Refresh, _settings.RefreshTokenLifetime);
        switch (response)
        {
            case LoginResponseModel login: (login.Authorization, login.Refresh) = (authorization, refresh); break;
            case RefreshResponseModel renewed: (renewed.Authorization, renewed.Refresh) = (authorization, refresh); break;
        }
        return response;
    }

    TokenModel Issue(Account account, TokenKind kind, TimeSpan lifetime)
    {
        var token = new TokenModel { Token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)), Expiration = DateTime.UtcNow + lifetime };
        _tokens[token.Token] = new IssuedToken(account.Profile.Username, kind, token.Expiration);
        return token;
    }

    public RegisterResponseModel Register(ProfileRequest request)
    {
        lock (_lock)
        {
            if (string.IsNullOrWhiteSpace(request.Username) || string.IsNullOrWhiteSpace(request.Password))
                return Fail<RegisterResponseModel>("A telephone number and a password are required.");
            if (Accounts.ContainsKey(request.Username))
                return Fail<RegisterResponseModel>("An account with this telephone number already exists.");
            var error = CheckState(request.StateId);
            if (error != null)
                return Fail<RegisterResponseModel>(error);

            var account = new Account(new ProfileModel(), request.Password, new Dictionary<int, string>());
            CopyProfile(request, account.Profile);
            Accounts[request.Username] = account;
            return new RegisterResponseModel { Success = true, Profile = PublicProfile(account) };
        }
    }

    /// <summary>Sets a new password for a known telephone; the stand-in's mail is its log.</summary>
    public APIResponseModelBase ResetPassword(string username)
    {
        lock (_lock)
        {
            if (username == null || !Accounts.TryGetValue(username, out var account))
                return Fail<APIResponseModelBase>("No account uses this telephone number.");
            account.Password = Convert.ToHexString(RandomNumberGenerator.GetBytes(4)).ToLowerInvariant();
            _logger.LogInformation("Mail to {Email}: the new password of {Username} is {Password}", account.Profile.EmailAddress, username, account.Password);
            return new APIResponseModelBase { Success = true };
        }
    }

    #endregion

    #region Profile

    public ProfileModel PublicProfile(Account account)
    {
        lock (_lock)
        {
            var profile = JsonSerializer.Deserialize<ProfileModel>(JsonSerializer.Serialize(account.Profile));
            profile.Password = null;
            return profile;
        }
    }

    /// <summary>Replaces the profile; an empty password keeps the old one.</summary>
    public string UpdateProfile(Account account, ProfileRequest request)
    {
        lock (_lock)
        {
            if (string.IsNullOrWhiteSpace(request.Username))
                return "A telephone number is required.";
            if (request.Username != account.Profile.Username && Accounts.ContainsKey(request.Username))
                return "An account with this telephone number already exists.";
            var error = CheckState(request.StateId);
            if (error != null)
                return error;

            Accounts.Remove(account.Profile.Username);
            foreach (var token in _tokens.Where(t => t.Value.Username == account.Profile.Username).ToList())
                _tokens[token.Key] = token.Value with { Username = request.Username };
            CopyProfile(request, account.Profile);
            if (!string.IsNullOrEmpty(request.Password))
                account.Password = request.Password;
            Accounts[request.Username] = account;
            return null;
        }
    }

    string CheckState(int stateId) =>
        stateId >= 1 && stateId <= States.Count ? null : "Please pick your state.";

    static void CopyProfile(ProfileRequest from, ProfileModel to)
    {
        (to.Username, to.EmailAddress, to.FirstName, to.LastName) = (from.Username, from.EmailAddress, from.FirstName, from.LastName);
        (to.HouseNumber, to.StreetName, to.City, to.StateId, to.ZipCode) = (from.HouseNumber, from.StreetName, from.City, from.StateId, from.ZipCode);
        (to.AvailableMornings, to.AvailableOvernight, to.HaveDressAttire) = (from.AvailableMornings, from.AvailableOvernight, from.HaveDressAttire);
        (to.Operations, to.DCJSCertified) = (from.Operations, from.DCJSCertified);
        to.ProfilePictureBase64 = from.Base64ProfilePicture;
    }

    #endregion

    #region Events

    public List<AvailableEventModel> Available(Account account)
    {
        lock (_lock)
            return Events.Where(e => !account.Requests.ContainsKey(e.EventId)).Select(e => Display<AvailableEventModel>(e, account)).ToList();
    }

    public List<RequestedEventModel> Requested(Account account)
    {
        lock (_lock)
            return Events.Where(e => account.Requests.ContainsKey(e.EventId)).Select(e => Display<RequestedEventModel>(e, account)).ToList();
    }

    public ServerEvent FindEvent(int eventId)
    {
        lock (_lock)
            return Events.FirstOrDefault(e => e.EventId == eventId);
    }

    /// <summary>Requests (ShouldWork) or cancels the event for the account; null when done.</summary>
    public string UpdateEvent(Account account, int eventId, bool shouldWork)
    {
        lock (_lock)
        {
            if (FindEvent(eventId) == null)
                return "This event no longer exists.";
            if (shouldWork && !account.Requests.TryAdd(eventId, null))
                return "You have already requested this event.";
            if (!shouldWork && !account.Requests.Remove(eventId))
                return "You have not requested this event.";
            return null;
        }
    }

    public string UpdateComment(Account account, int eventId, string comment)
    {
        lock (_lock)
        {
            if (FindEvent(eventId) == null)
                return "This event no longer exists.";
            if (!account.Requests.ContainsKey(eventId))
                return "You have not requested this event.";
            account.Requests[eventId] = comment;
            return null;
        }
    }

    /// <summary>The event as the app lists it, with its display fields worked out from its times.</summary>
    public T Display<T>(ServerEvent e, Account account) where T : new()
    {
        var requested = account.Requests.TryGetValue(e.EventId, out var comment);
        var model = JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(new
        {
            e.EventId, e.EventName, e.VenueName, e.EventAddress, e.EventComments,
            EventStart = e.Start, EventStartDate = e.Start,
            EventDate = e.Start.ToString("d", CultureInfo.InvariantCulture),
            EventDateString = e.Start.ToString("dddd, MMMM d, yyyy", CultureInfo.InvariantCulture),
            EventStartTime = e.Start.ToString("h:mm tt", CultureInfo.InvariantCulture),
            EventEndTime = e.End.ToString("h:mm tt", CultureInfo.InvariantCulture),
            EventDateWeek = e.Start.ToString("ddd", CultureInfo.InvariantCulture).ToUpperInvariant(),
            EventDateMonth = e.Start.ToString("MMM", CultureInfo.InvariantCulture).ToUpperInvariant(),
            EventDateDay = e.Start.Day.ToString(CultureInfo.InvariantCulture),
            WorkEvent = requested,
            UserComments = comment,
            ShowNewEventBanner = DateTime.UtcNow - e.Added < NewEventAge,
        }));
        return model;
    }

    #endregion

    public static T Fail<T>(string message) where T : APIResponseModelBase, new() =>
        new() { Success = false, Errors = new List<APIErrorModelBase> { new() { Code = 1, Message = message } } };
}

public enum TokenKind { Authorization, Refresh }

public record IssuedToken(string Username, TokenKind Kind, DateTime Expiration);

public record ServerEvent(int EventId, string EventName, string VenueName, string EventAddress, DateTime Start, DateTime End,
                          DateTime Added, string EventComments);

public class Account(ProfileModel profile, string password, Dictionary<int, string> requests)
{
    public ProfileModel Profile { get; } = profile;
    public string Password { get; set; } = password;
    /// <summary>Requested event ids with the account's comment on each.</summary>
    public Dictionary<int, string> Requests { get; } = requests;
}

/// <summary>The register and update body: the profile, with the picture under its request name.</summary>
public class ProfileRequest : ProfileModel
{
    public string Base64ProfilePicture { get; set; }
}

public record Seed(List<string> States, List<SeedEvent> Events, List<SeedAccount> Accounts);

public record SeedEvent(string EventName, string VenueName, string EventAddress, int StartsInDays, string StartTime, double Hours,
                        int AddedDaysAgo, string EventComments);

public record SeedAccount(ProfileModel Profile, string Password, Dictionary<int, string> Requests);
