extern alias api;

using AndroidDevice;
using BellaTro.Constants;
using api::BellaTroApi;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BellaTro.Tests;

/// <summary>
/// The stand-in server on a free loopback port with the app's server-address setting pointed at
/// it, and a new phone with the app installed.
/// </summary>
public sealed class Session : IDisposable
{
    public const string Telephone = "7575550100";
    public const string Password = "crew2026";

    readonly WebApplication _server;

    public Session(params string[] settings)
    {
        _server = ApiServer.Build(new[] { "--Urls", "http://127.0.0.1:0" }.Concat(settings).ToArray());
        Task.Run(() => _server.StartAsync()).GetAwaiter().GetResult();
        Environment.SetEnvironmentVariable(NetworkConstants.ApiUrlVariable, _server.Urls.First() + "/");
        Store = _server.Services.GetRequiredService<ApiStore>();
    }

    public ApiStore Store { get; }
    public Phone Phone { get; } = new Phone();
    public Account Account => Store.Accounts[Telephone];

    /// <summary>Launches the app and signs in with the seed account.</summary>
    public string SignIn()
    {
        Phone.Launch();
        Phone.Execute("type Telephone " + Telephone);
        Phone.Execute("type Password " + Password);
        return Phone.Execute("tap LOGIN");
    }

    /// <summary>Adds an event, Rooftop Gala, that starts tomorrow evening and was added just now.</summary>
    public void AddGala()
    {
        var tomorrow = DateTime.UtcNow.Date.AddDays(1).AddHours(20);
        Store.Events.Add(new ServerEvent(99, "Rooftop Gala", "Sky Deck", "1 Main St", tomorrow, tomorrow.AddHours(4), DateTime.UtcNow, "Black tie."));
    }

    /// <summary>Runs the commands in order and returns the last screen.</summary>
    public string Do(params string[] commands) => commands.Aggregate("", (_, command) => Phone.Execute(command));

    public void Dispose()
    {
        Phone.Activity?.Platform?.Dispose();
        Task.Run(() => _server.StopAsync()).GetAwaiter().GetResult();
    }
}
