/*
 * Tests how AutomationDispatcher and Root route automation calls between threads. MainThread is a
 * SynchronizationContext whose own thread drains a queue of actions. Its Send queues a call,
 * blocks until the call ran, and rethrows the call's exception on the caller, so a call sent from
 * the test thread executes on the worker thread. Get reads a Probe property through
 * AutomationDispatcher.PropertyGet, and the probe reports from inside the call whether the
 * automation flag was set and which thread ran it.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using GalviTia.Automation.Util;
using torneTec.Common.Automation;
using torneTec.ToolAutomation.ControlDeskNG;
using Xunit;

namespace BusNavigatorAutomation.Tests
{
    public class DispatchTests
    {
        public interface IProbe
        {
            bool FlagSet { get; }

            int ThreadId { get; }
        }

        private class Probe : IProbe
        {
            public bool FlagSet { get { return AutomationFlag.IsSet; } }

            public int ThreadId { get { return Thread.CurrentThread.ManagedThreadId; } }
        }

        /// <summary>A main thread that runs what is sent to it through its SynchronizationContext.</summary>
        private sealed class MainThread : SynchronizationContext, IDisposable
        {
            /// <summary>
            /// CompleteAdding in Dispose ends the consuming loop, which lets Join return.
            /// </summary>
            private readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();
            private readonly Thread _thread;

            public MainThread()
            {
                _thread = new Thread(() =>
                {
                    // Set on the worker thread, so code run there sees this context as
                    // SynchronizationContext.Current.
                    SetSynchronizationContext(this);
                    foreach (Action action in _work.GetConsumingEnumerable())
                        action();
                });
                _thread.Start();
            }

            public int ThreadId { get { return _thread.ManagedThreadId; } }

            public override void Send(SendOrPostCallback d, object state)
            {
                Exception error = null;
                using (var done = new ManualResetEventSlim())
                {
                    // The exception is caught on the worker thread so the loop keeps running, and
                    // done is set in finally so the sender never waits forever.
                    _work.Add(() => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } });
                    done.Wait();
                }
                if (error != null)
                    throw error;
            }

            public T Run<T>(Func<T> func)
            {
                T result = default(T);
                Send(state => result = func(), null);
                return result;
            }

            public void Dispose()
            {
                _work.CompleteAdding();
                _thread.Join();
            }
        }

        private static object Get(string property)
        {
            // The return type passed is bool for FlagSet and int otherwise, matching the two probe
            // properties; the last argument is the getter's name.
            return new AutomationDispatcher().PropertyGet(new Probe(), typeof(IProbe), property, property == "FlagSet" ? typeof(bool) : typeof(int), "get_" + property);
        }

        // A call runs on the main thread under an AutomationFlag, which is gone after the call.
        [Fact]
        public void ACallRunsUnderAnAutomationFlag()
        {
            AutomationDispatcher.Init();

            Assert.True((bool)Get("FlagSet"));
            // Checked after the call has returned, when the flag has already been reset.
            Assert.False(AutomationFlag.IsSet);
        }

        // A call from another thread is run on the main thread through the STAInvoker.
        [Fact]
        public void ACallFromAnotherThreadRunsOnTheMainThread()
        {
            using (var main = new MainThread())
            {
                // Root is created on the main thread, so that thread becomes the one later calls
                // are routed to.
                IBnBusNavigator root = main.Run(() => Root.Create());

                Assert.Equal("BusConfiguration_0", root.Systems.Item(0).Name);
                Assert.Equal(main.ThreadId, (int)Get("ThreadId"));
            }
        }

        // Where the main thread cannot run the call, it is refused.
        [Fact]
        public void ACallFromAnotherThreadIsRefusedWhereTheMainThreadCannotRunIt()
        {
            IBnBusNavigator root = null;
            // The creating thread has ended and set no SynchronizationContext, so a later call
            // from the test thread has no main thread to run on.
            var main = new Thread(() => root = Root.Create());
            main.Start();
            main.Join();

            Exception refused = Assert.ThrowsAny<Exception>(() => root.Systems.Count);
            Assert.Equal("CurrentThread is not the main thread", refused.Message);
        }
    }
}
