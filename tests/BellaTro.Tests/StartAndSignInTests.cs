/*
 * Drives the app end to end through text commands on a Phone, against a server that Session
 * starts, and checks substrings of the text screens returned. Each test opens its own Session in a
 * using declaration, which stops the server and disposes the phone's platform when the test ends.
 * The tests cover start-up, a required update, login, registration and password reset. Photos
 * writes picture files that the register page's photo picker reads.
 */
using BellaTro.Constants;
using BellaTro.Enumerations;
using BellaTro.Services;
using Xamarin.Essentials;
using Xunit;

namespace BellaTro.Tests;

/// <summary>Jobs 1 to 5: start, update required, login, registration and forgotten password.</summary>
public class StartAndSignInTests
{
    [Fact]
    public void Start_WithoutValidSignInShowsLogin_WithValidSignInShowsLoadedHome()
    {
        // On a new session no token is stored, so the first launch shows the login page.
        using var session = new Session();
        Assert.Contains("[3] button LOGIN", session.Phone.Launch());

        session.SignIn();
        // After signing in, a restart restores the session and goes straight to the loaded home
        // tabs, with data on each tab.
        var screen = session.Do("restart");
        Assert.StartsWith("tabs: *EVENTS* | REQUESTED | PROFILE\n== EVENTS ==", screen);
        Assert.Contains("label: Harbor Lights Concert", screen);
        Assert.Contains("label: Can work the early shift.", session.Do("tab REQUESTED"));
        Assert.Contains("entry First Name: Alex", session.Do("tab PROFILE"));

        var security = new SecurityService();
        var token = security.GetTokenAsync(ESITokenTypes.Authorization).Result.Token;
        // The stored token is kept but its expiry is moved one minute into the past, which makes
        // the next restart fall back to login.
        security.SetTokenAsync(token, DateTime.UtcNow.AddMinutes(-1), ESITokenTypes.Authorization).Wait();
        Assert.Contains("button LOGIN", session.Do("restart"));
        // The restart that found the expired token has also cleared the refresh token from secure
        // storage.
        Assert.Null(SecureStorage.GetAsync("RefreshToken").Result);
    }

    [Fact]
    public void UpdateRequired_ShowsOnlyTheUpdatePage_WhoseButtonsOpenTheStoreOrTheApk()
    {
        // Extra arguments go to the server build; a minimum app version of 99.0 makes the launch
        // land on the update page.
        using var session = new Session("--MinimumAppVersion", "99.0");

        // The splash goes on to log out after the update check; its move to login changes nothing.
        var screen = session.Phone.Launch();
        Assert.StartsWith("tabs: *UPDATE*\n== UPDATE ==", screen);

        // Both taps show on the last screen, because each opened address stays listed on it.
        screen = session.Do("tap Open App in Play Store", "tap Download APK");
        Assert.Contains("opened: http://play.google.com/store/apps/details?id=", screen);
        Assert.Contains("opened: " + NetworkConstants.GetApiDownloadAPKUri(), screen);

        // With no browser, each launch fails and shows its own alert; "answer Ok" closes the first
        // alert before the second tap.
        Launcher.HasBrowser = false;
        Assert.Contains("alert: Error\n  Could not launch Play Store.", session.Do("tap Open App in Play Store"));
        Assert.Contains("alert: Error\n  Could not launch APK Download.", session.Do("answer Ok", "tap Download APK"));
    }

    [Fact]
    public void Login_WrongPasswordShowsTheServersMessage_RightOneStoresTokensAndShowsHome()
    {
        using var session = new Session();
        session.Phone.Launch();

        // The wrong password stays on the login page and shows the server's message next to an
        // error icon.
        var screen = session.Do("type Telephone " + Session.Telephone, "type Password wrong", "tap LOGIN");
        Assert.Contains("tap Invalid telephone number or password.", screen);
        Assert.Contains("image: error_icon", screen);

        screen = session.Do("type Password " + Session.Password, "tap LOGIN");
        Assert.StartsWith("tabs: *EVENTS*", screen);
        Assert.True(new SecurityService().IsTokenValidAsync(ESITokenTypes.Authorization).Result);
        Assert.True(new SecurityService().IsTokenValidAsync(ESITokenTypes.Refresh).Result);
    }

    [Fact]
    public void Register_TakenTelephoneShowsTheServersMessage_NewOneSendsTheFormAndReturnsToLogin()
    {
        using var session = new Session();
        // The 120-byte file is what later makes the screen show "(120 bytes)" and what the
        // server's base64 picture is compared against.
        var photo = Photos.Write(120);
        session.Phone.Launch();

        // The taken telephone keeps the user on the register page with the form and picked photo
        // still filled in.
        var screen = session.Do("tap REGISTER", "type \"Tel # (7571234567)\" " + Session.Telephone, "type \"Password (8+ characters)\" secret99",
                                "type \"First Name\" Sam", "pick State Maryland", "photo " + photo, "tap Pick Profile Photo", "tap REGISTER");
        Assert.Contains("tap An account with this telephone number already exists.", screen);
        Assert.Contains("< == REGISTER ==", screen);
        Assert.Contains("image: picture (120 bytes)", screen);

        // Only the telephone is retyped; the name, state and photo from the first attempt are sent
        // again.
        screen = session.Do("type \"Tel # (7571234567)\" 7575550123", "tap REGISTER");
        Assert.Contains("tap Account registered successfully.", screen);
        Assert.Contains("button LOGIN", screen);
        var profile = session.Store.Accounts["7575550123"].Profile;
        Assert.Equal("Sam", profile.FirstName);
        // Maryland, the picker's third item, is the API's state 3.
        Assert.Equal(3, profile.StateId);
        // The picture reaches the server as a PNG data URI of the file's exact bytes.
        Assert.Equal("data:image/png;base64," + Convert.ToBase64String(File.ReadAllBytes(photo)), profile.ProfilePictureBase64);

        // The new account signs in; after its logout the login page is a new one, and pushes land on it.
        screen = session.Do("type Telephone 7575550123", "type Password secret99", "tap LOGIN", "tab PROFILE", "tap Logout", "tap REGISTER");
        Assert.Contains("< == REGISTER ==", screen);
    }

    [Fact]
    public void ForgotPassword_ShowsTheAnswerForTheTypedTelephone()
    {
        using var session = new Session();
        session.Phone.Launch();

        // Password reset uses the telephone typed on the login page; the server then changes the
        // account's stored password.
        var screen = session.Do("type Telephone " + Session.Telephone, "tap FORGOT PASSWORD");
        Assert.Contains("tap Your new password has been sent to the email linked to your account.", screen);
        Assert.NotEqual(Session.Password, session.Account.Password);
    }
}

static class Photos
{
    /// <summary>A picture of the given size in a new file, as the gallery holds it.</summary>
    public static string Write(int size)
    {
        // A Guid file name keeps pictures from different tests apart in the shared temp folder.
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
        // The bytes count up from 0, and casting to byte wraps them past 255; a size of 120 gives
        // 0 to 119.
        File.WriteAllBytes(path, Enumerable.Range(0, size).Select(i => (byte)i).ToArray());
        return path;
    }
}
