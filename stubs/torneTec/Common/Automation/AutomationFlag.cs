// Stand-in for AutomationFlag of the maker's common library (torneTec.Common.Automation), which is not
// available here: while one is alive, the calls on its thread are marked as automation calls.
using System;

namespace torneTec.Common.Automation
{
    public class AutomationFlag : IDisposable
    {
        [ThreadStatic]
        private static bool _isSet;

        private readonly bool _previous;

        public AutomationFlag(bool isSet)
        {
            _previous = _isSet;
            _isSet = isSet;
        }

        /// <summary>True while the current call runs under an automation flag.</summary>
        public static bool IsSet
        {
            get { return _isSet; }
        }

        public void Dispose()
        {
            _isSet = _previous;
        }
    }
}
