// Stand-in for Android's main looper: the one UI thread, as a SynchronizationContext so that
// awaits come back to it, with timers. It counts the app's unfinished async operations so the
// device can tell when the app is idle.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : SynchronizationContext
    {
        readonly object _lock = new object();
        readonly Queue<(SendOrPostCallback Callback, object State)> _work = new Queue<(SendOrPostCallback, object)>();
        readonly List<(DateTime Due, TimeSpan Interval, Func<bool> Callback)> _timers = new List<(DateTime, TimeSpan, Func<bool>)>();
        int _operations;

        Looper() => Thread = Thread.CurrentThread;

        public static Looper MainLooper { get; private set; }

        public Thread Thread { get; }

        /// <summary>Runs after each piece of work, so the screen can follow the app.</summary>
        public event Action WorkDone;

        /// <summary>Makes the calling thread the UI thread, with no work or timers pending.</summary>
        public static Looper PrepareMainLooper() => MainLooper = new Looper();

        public override SynchronizationContext CreateCopy() => this;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (_lock)
            {
                _work.Enqueue((d, state));
                Monitor.PulseAll(_lock);
            }
        }

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _operations);
            lock (_lock)
                Monitor.PulseAll(_lock);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (_lock)
            {
                _timers.Add((DateTime.UtcNow + interval, interval, callback));
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>
        /// Runs work and due timers on the calling UI thread until nothing is queued and no async
        /// operation is unfinished, or until waitingForUser says the app waits on a person. Gives
        /// up after the timeout without any work.
        /// </summary>
        public void RunUntilIdle(Func<bool> waitingForUser, TimeSpan timeout)
        {
            var quiet = Stopwatch.StartNew();
            while (true)
            {
                if (RunOne())
                {
                    quiet.Restart();
                    continue;
                }
                if (Volatile.Read(ref _operations) <= 0 || waitingForUser() || quiet.Elapsed > timeout)
                    return;
                Wait(TimeSpan.FromMilliseconds(50));
            }
        }

        /// <summary>Runs work and timers for the given time, as the phone does while nobody touches it.</summary>
        public void RunFor(TimeSpan duration)
        {
            var until = DateTime.UtcNow + duration;
            while (DateTime.UtcNow < until)
            {
                if (!RunOne())
                    Wait(until - DateTime.UtcNow);
            }
        }

        /// <summary>Runs one queued item or one due timer; false when there is none.</summary>
        bool RunOne()
        {
            (SendOrPostCallback Callback, object State) work = default;
            (DateTime Due, TimeSpan Interval, Func<bool> Callback) timer = default;
            lock (_lock)
            {
                if (_work.Count > 0)
                    work = _work.Dequeue();
                else
                {
                    var index = _timers.FindIndex(t => t.Due <= DateTime.UtcNow);
                    if (index < 0)
                        return false;
                    timer = _timers[index];
                    _timers.RemoveAt(index);
                }
            }

            if (work.Callback != null)
                work.Callback(work.State);
            else if (timer.Callback())
                StartTimer(timer.Interval, timer.Callback);
            WorkDone?.Invoke();
            return true;
        }

        void Wait(TimeSpan longest)
        {
            lock (_lock)
            {
                if (_work.Count > 0)
                    return;
                var next = longest;
                foreach (var t in _timers)
                    if (t.Due - DateTime.UtcNow < next)
                        next = t.Due - DateTime.UtcNow;
                if (next > TimeSpan.Zero)
                    Monitor.Wait(_lock, next);
            }
        }
    }
}
