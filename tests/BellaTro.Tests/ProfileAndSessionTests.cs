/*
 * Three tests cover the profile tab, the session's tokens and the toasts, mixing screen commands
 * with direct calls to the app's services. The profile test edits the account on screen and checks
 * the change on the server's Account, with the MediaPicker stub's gallery supplying the photo. The
 * session test shortens the expiry of tokens in the static SecureStorage, which it shares with the
 * app. It then checks that an expired authorization token is refreshed once, even when several
 * loads start at once, and that an expired refresh token returns the user to the login page. The
 * toast test checks that a toast closes when tapped or after its time.
 */
using BellaTro.Enumerations;
using BellaTro.Services;
using Xamarin.Essentials;
using Xunit;

namespace BellaTro.Tests;

/// <summary>Jobs 9 to 11: the profile tab, the session's tokens and the toasts.</summary>
public class ProfileAndSessionTests
{
    [Fact]
    public void ProfileTab_ShowsChangesAndUpdatesTheProfile_AboutAndLogout()
    {
        using var session = new Session();
        session.SignIn();
        // This is the size of the default avatar: the Base64 text between the first and second
        // comma of USERAVATAR, decoded.
        var placeholder = Convert.FromBase64String(Constants.Constants.USERAVATAR.Split(',')[1]).Length;

        // State 1 on the API is the picker's first item.
        var screen = session.Do("tab PROFILE");
        Assert.Contains("picker State: Virginia", screen);
        Assert.Contains("entry First Name: Alex", screen);
        Assert.Contains($"image: picture ({placeholder} bytes)", screen);

        // An empty gallery cancels the pick.
        Assert.Contains($"image: picture ({placeholder} bytes)", session.Do("tap Change Profile Photo"));

        // A picture file that, as the next assertions show, is 100 bytes long.
        var photo = Photos.Write(100);
        // The photo command puts the file in the gallery, so the Change Profile Photo pick takes
        // it; the name and state are then edited and sent.
        screen = session.Do("photo " + photo, "tap Change Profile Photo", "type \"First Name\" Sam", "pick State North Carolina", "tap Update");
        Assert.Contains("image: picture (100 bytes)", screen);
        Assert.Contains("tap Profile updated successfully.", screen);
        Assert.Contains("picker State: North Carolina", screen);
        var profile = session.Account.Profile;
        // North Carolina is stored as 2 because ApiStore numbers states from 1 in seed order.
        Assert.Equal(("Sam", 2), (profile.FirstName, profile.StateId));
        // EndsWith allows a prefix before the file's Base64, like the one the avatar constant
        // carries before its comma.
        Assert.EndsWith(Convert.ToBase64String(File.ReadAllBytes(photo)), profile.ProfilePictureBase64);

        Assert.Contains("alert: About\n  BellaTro 1.0.0", session.Do("tap About"));

        screen = session.Do("answer Ok", "tap Logout");
        Assert.Contains("button LOGIN", screen);
        // The SecureStorage stub keeps its values for the whole process, so a missing token means
        // logout removed it.
        Assert.Null(SecureStorage.GetAsync("AuthorizationToken").Result);
    }

    [Fact]
    public void Session_ExpiredAuthorizationIsRefreshedAndTheCallGoesOn_ExpiredRefreshShowsLogin()
    {
        using var session = new Session();
        session.SignIn();
        // A new SecurityService reads the same static SecureStorage as the app, so it sees the
        // tokens stored at sign-in.
        var security = new SecurityService();
        var authorization = security.GetTokenAsync(ESITokenTypes.Authorization).Result.Token;
        var refresh = security.GetTokenAsync(ESITokenTypes.Refresh).Result.Token;
        // Only the app's stored expiry changes, so the app must refresh before its next call while
        // the server still accepts the old token.
        security.SetTokenAsync(authorization, DateTime.UtcNow.AddMinutes(-1), ESITokenTypes.Authorization).Wait();

        session.AddGala();
        Assert.Contains("label: Rooftop Gala", session.Do("refresh"));
        Assert.True(security.IsTokenValidAsync(ESITokenTypes.Authorization).Result);
        // ApiStore.Refresh issues a new pair and removes the refresh token that was used, so both
        // tokens change.
        Assert.NotEqual(authorization, security.GetTokenAsync(ESITokenTypes.Authorization).Result.Token);
        Assert.NotEqual(refresh, security.GetTokenAsync(ESITokenTypes.Refresh).Result.Token);

        // Loads started together, as the splash and login pages start them, share one refresh.
        authorization = security.GetTokenAsync(ESITokenTypes.Authorization).Result.Token;
        security.SetTokenAsync(authorization, DateTime.UtcNow.AddMinutes(-1), ESITokenTypes.Authorization).Wait();
        var network = new NetworkService(null, security, null);
        var users = new UserService(null, network, security, null);
        // All three loads start with the authorization expired; they must share one refresh,
        // because the server removes a refresh token once it is used, so a second refresh with it
        // would fail.
        Task.WhenAll(users.LoadUserProfileAsync(), new EventService(network).LoadAvailableEventsAsync(), new EventService(network).LoadRequestedEventsAsync()).Wait();
        Assert.Equal("Alex", users.GetUserProfile().FirstName);
        Assert.Contains("label: Rooftop Gala", session.Do("refresh"));

        refresh = security.GetTokenAsync(ESITokenTypes.Refresh).Result.Token;
        // Now the stored refresh token is marked as expired too, and the next refresh ends the
        // session.
        security.SetTokenAsync(refresh, DateTime.UtcNow.AddMinutes(-1), ESITokenTypes.Refresh).Wait();
        var screen = session.Do("refresh");
        Assert.Contains("button LOGIN", screen);
        Assert.Contains("tap Your session has expired.", screen);
    }

    [Fact]
    public void Toast_ShowsIconAndMessage_ClosesOnTapOrAfterItsDuration()
    {
        using var session = new Session();
        session.Phone.Launch();

        // A one-digit telephone with no password matches no account, so the login fails and shows
        // a toast with the error icon.
        var screen = session.Do("type Telephone 1", "tap LOGIN");
        Assert.Contains("popup:\n  [6] tap Invalid telephone number or password.\n    image: error_icon\n", screen);
        Assert.DoesNotContain("popup:", session.Do("tap 6"));

        Assert.Contains("popup:", session.Do("tap LOGIN"));
        // After 3.5 seconds the toast has closed on its own, so it lasts less than that.
        Assert.DoesNotContain("popup:", session.Phone.Wait(TimeSpan.FromSeconds(3.5)));

        // A toast that runs out under the comment editor leaves, and the editor stays open.
        session.Do($"type Telephone {Session.Telephone}", $"type Password {Session.Password}", "tap LOGIN", "tap 2");
        screen = session.Do("tab REQUESTED", "tap COMMENTS", "tap 1", "type editor Still here");
        Assert.Contains("successfully requested.", screen);
        screen = session.Phone.Wait(TimeSpan.FromSeconds(3.5));
        Assert.DoesNotContain("successfully requested.", screen);
        // Only the toast has left; the comment editor and its typed text remain.
        Assert.Contains("editor: Still here", screen);
    }
}
