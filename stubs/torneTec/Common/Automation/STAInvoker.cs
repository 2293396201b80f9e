// Stand-in for STAInvoker of the maker's common library (torneTec.Common.Automation), which is not
// available here: it runs a call on the thread that created it, through that thread's
// SynchronizationContext, and in place where that thread had none.
using System;
using System.Threading;

namespace torneTec.Common.Automation
{
    public class STAInvoker
    {
        public delegate void STACallWrapperVoid();

        [ThreadStatic]
        private static bool _inCall;

        private readonly int _threadId = Thread.CurrentThread.ManagedThreadId;
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        /// <summary>True on any thread but the one that created the invoker, outside a call made through it.</summary>
        public bool InvokeRequired
        {
            get { return !_inCall && Thread.CurrentThread.ManagedThreadId != _threadId; }
        }

        /// <summary>Runs the call on the creating thread, or in place where that thread had no SynchronizationContext.</summary>
        public void Call(STACallWrapperVoid call)
        {
            Exception error = null;
            SendOrPostCallback run = state =>
            {
                bool outer = _inCall;
                _inCall = true;
                try { call(); }
                catch (Exception e) { error = e; }
                finally { _inCall = outer; }
            };
            if (_context == null)
                run(null);
            else
                _context.Send(run, null);
            if (error != null)
                throw error;
        }
    }
}
