/*
 * Three tests sign in through a Session and drive the events tab, the requested tab and the event
 * details page. Each checks the screen text and also the server's in-memory store. Between steps
 * the tests change session.Store and session.Account directly, so that the next refresh or request
 * meets changes made on the server side. The api alias brings in the server's types, such as
 * ServerEvent, beside the app's own.
 */
extern alias api;

using System.Globalization;
using api::BellaTroApi;
using Xunit;

namespace BellaTro.Tests;

/// <summary>Jobs 6 to 8: the events tab, the requested tab and the event details page.</summary>
public class EventTests
{
    [Fact]
    public void EventsTab_ListsByStartDate_RefreshesShowsDetailsAndRequests()
    {
        using var session = new Session();
        var screen = session.SignIn();

        // These are the first two seeded events, in seed order; ApiStore numbers events from 1 in
        // that order.
        var harbor = session.Store.Events[0];
        var festival = session.Store.Events[1];
        string Upper(DateTime start, string format) => start.ToString(format, CultureInfo.InvariantCulture).ToUpperInvariant();
        // These are the row labels as ApiStore.Display derives them: the weekday and month
        // abbreviated in the invariant culture and upper-cased, then the day with no leading zero,
        // so day 5 shows as 5.
        string Date(ServerEvent e) => $"label: {Upper(e.Start, "ddd")}\n    label: {Upper(e.Start, "MMM")}\n    label: {e.Start.Day}\n    label: {e.EventName}";
        // Only the first row carries the banner, which ApiStore gives an event added less than
        // seven days ago.
        Assert.Contains("row 1:\n    label: NEW EVENT\n    " + Date(harbor), screen);
        Assert.Contains("row 2:\n    " + Date(festival), screen);

        // The server lists a new event last; the app lists it by its start, first.
        session.AddGala();
        screen = session.Do("refresh");
        Assert.True(screen.IndexOf("Rooftop Gala") < screen.IndexOf("Harbor Lights Concert"));

        // Target 1 is the first row, which is the gala now that the list is sorted.
        screen = session.Do("tap 1");
        Assert.Contains("popup:\n  label: EVENT DETAILS", screen);
        Assert.Contains("label: Black tie.", screen);

        // The gala is withdrawn on the server before the request reaches it.
        session.Store.Events.RemoveAll(e => e.EventId == 99);
        screen = session.Do("tap close_icon_black", "tap 2");
        // The server answers that the event no longer exists, and the app shows its own generic
        // failure toast instead.
        Assert.Contains("tap Could not request event, try again later.", screen);

        screen = session.Do("tap 4");
        Assert.Contains("tap Harbor Lights Concert successfully requested.", screen);
        // The trailing newline confines the check to a row label: the toast line holds the name
        // too, but it carries more text after the name.
        Assert.DoesNotContain("label: Harbor Lights Concert\n", screen);
        Assert.Contains(harbor.EventId, session.Account.Requests.Keys);
        Assert.Contains("label: Harbor Lights Concert", session.Do("tab REQUESTED"));
    }

    [Fact]
    public void RequestedTab_ListsWithComments_RefreshesShowsDetailsCommentsAndCancels()
    {
        using var session = new Session();
        session.SignIn();

        // The seeded account has already requested the marathon, with a comment.
        var screen = session.Do("tab REQUESTED");
        Assert.Contains("label: City Marathon", screen);
        Assert.Contains("label: Can work the early shift.", screen);

        // Writing to Requests directly adds a request for event 1 (the harbor concert); the server
        // builds its lists from this dictionary, so the refresh shows the new request.
        session.Account.Requests[1] = "Gate crew.";
        screen = session.Do("refresh");
        Assert.True(screen.IndexOf("Harbor Lights Concert") < screen.IndexOf("City Marathon"));
        Assert.Contains("label: Gate crew.", screen);

        screen = session.Do("tap 5");
        Assert.Contains("label: Course marshals wanted.", screen);

        screen = session.Do("tap close_icon_black", "tap 4");
        // Target 4 opens the full details page, which has a back arrow, instead of the popup.
        Assert.Contains("< == EVENT DETAILS ==\nlabel: City Marathon", screen);

        screen = session.Do("back", "tap 6");
        Assert.Contains("tap City Marathon successfully cancelled.", screen);
        Assert.DoesNotContain("label: City Marathon\n", screen);
        // Id 3 is the marathon's, the event whose cancellation the toast reports.
        Assert.DoesNotContain(3, session.Account.Requests.Keys);
        Assert.Contains("label: City Marathon", session.Do("tab EVENTS"));
    }

    [Fact]
    public void EventDetails_CommentPopupSavesTheComment_CloseButtonLeavesIt()
    {
        using var session = new Session();
        session.SignIn();

        // The details page shows the saved comment as a target that can be tapped.
        var screen = session.Do("tab REQUESTED", "tap COMMENTS");
        Assert.Contains("tap Can work the early shift.", screen);

        // Closing the editor drops the typed text: the old comment stays and no popup is left.
        screen = session.Do("tap Can work the early shift.", "type editor Bring gloves.", "tap close_icon_black");
        Assert.Contains("tap Can work the early shift.", screen);
        Assert.DoesNotContain("popup:", screen);

        // SAVE sends the edit, and both the screen and the store's Requests[3] (the marathon) hold
        // the new comment.
        screen = session.Do("tap Can work the early shift.", "type editor Bring gloves.", "tap SAVE");
        Assert.Contains("tap Bring gloves.", screen);
        Assert.Equal("Bring gloves.", session.Account.Requests[3]);
        Assert.Contains("label: Bring gloves.", session.Do("back"));
    }
}
