// Stand-in for an Android phone, run from the console: it shows the app's screen after each typed
// command, and again whenever the screen changes by itself (a toast leaving). Commands come from
// stdin, so a file of commands can be piped in. Start: dotnet run --project stubs/AndroidDevice
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace AndroidDevice
{
    public static class Program
    {
        public static int Main()
        {
            var phone = new Phone();
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                for (string line; (line = Console.ReadLine()) != null;)
                    lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            var shown = Show(phone.Launch(settle: false), null);
            while (!lines.IsCompleted)
            {
                if (!lines.TryTake(out var line, 200))
                {
                    shown = Show(phone.Wait(TimeSpan.Zero), shown);
                    continue;
                }
                Console.WriteLine("> " + line);
                if (line.Trim().Equals("quit", StringComparison.OrdinalIgnoreCase))
                    break;
                try
                {
                    shown = Show(phone.Execute(line), null);
                }
                catch (PhoneException e)
                {
                    Console.WriteLine("! " + e.Message);
                }
            }
            return 0;
        }

        /// <summary>Prints the screen unless it is the one already shown.</summary>
        static string Show(string screen, string shown)
        {
            if (screen != shown)
                Console.WriteLine(screen + new string('-', 40));
            return screen;
        }
    }
}
