/*
 * Wraps a one-shot System.Threading.Timer whose expiry shows a message box. stop parks the timer,
 * and restart disposes it and replaces it with a fresh one that uses the stored interval.
 */
using System.Threading;
using System.Windows.Forms;

namespace AlsaVo
{
    public class NOEIdleTimer : NOEObject
    {
        // Variables
        #region PROPERTIES

        private System.Threading.Timer _timer;
        private int _timeInterval;
        private TimerCallback _timerDelegate;

        #endregion

        // Methods
        #region PUBLIC METHODS

        protected static void onTimeElapse(object state)
        {
            // Timer callbacks run on a thread-pool thread, not on the UI thread.
            MessageBox.Show("Time Elapsed");
        }
        public void stop()
        {
            // Change with Infinite for both due time and period halts the timer without disposing
            // it, so restart can still dispose it later.
            this._timer.Change(Timeout.Infinite, Timeout.Infinite);
        }
        public void restart()
        {
            this._timer.Dispose();
            // A period of Infinite makes each timer fire once, _timeInterval ms after it is
            // created.
            this._timer = new System.Threading.Timer(this._timerDelegate, null, this._timeInterval, Timeout.Infinite);
        }
        public void restart(int _newTimeInterval)
        {
            this._timeInterval = _newTimeInterval;
            this.restart();
        }

        #endregion

        #region CONSTRUCTORS / DESTRUCTOR

        public NOEIdleTimer(ushort __objectid, int __timeInterval) : base(__objectid)
        {
            this._timerDelegate = new TimerCallback(NOEIdleTimer.onTimeElapse);
            this._timeInterval = __timeInterval;
            this._timer = new System.Threading.Timer(this._timerDelegate, null, __timeInterval, Timeout.Infinite);
        }

        #endregion
    }
}
