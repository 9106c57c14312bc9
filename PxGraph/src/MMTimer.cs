using System;
using System.Threading;

namespace PxGraph
{
    /// <summary>
    /// Periodic timer: the Timer event is raised on a thread of its own (a pool thread), not on the
    /// thread that started it.
    /// </summary>
    public class MMTimer
    {
        private System.Threading.Timer m_Timer;

        public event EventHandler Timer;

        public bool Enabled
        {
            get { return m_Timer != null; }
        }

        /// <summary>
        /// Period in ms; when Periodic is false the event is raised only once.
        /// </summary>
        public void Start(int Period, bool Periodic)
        {
            Stop();
            m_Timer = new System.Threading.Timer(Tick, null, Period, Periodic ? Period : Timeout.Infinite);
        }

        public void Stop()
        {
            if (m_Timer == null)
                return;
            m_Timer.Dispose();
            m_Timer = null;
        }

        private void Tick(object State)
        {
            EventHandler h = Timer;
            if (h != null && m_Timer != null)
                h(this, EventArgs.Empty);
        }
    }
}
