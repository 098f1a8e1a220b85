/*
 * Runs a delegate with a given sender and event arguments on a new thread, so Trigger returns
 * without waiting for the handlers. Trigger stores the three values in an instance, and that
 * instance's ThreadProc makes the call.
 */
using System;
using System.Threading;

namespace Valmebex.Utilities
{
	public class EventTriggerThread
	{
		private readonly System.EventArgs m_eventArgs;
        private readonly object m_sender;
		private readonly Delegate m_delegate;
		
		public EventTriggerThread(Delegate a_delegate, object sender, System.EventArgs e)
		{
			m_delegate = a_delegate;
			m_sender   = sender;
			m_eventArgs   = e;
		}

		public void ThreadProc()
		{
            try
            {
			    // Any exception thrown by the handlers is caught and dropped here.
			    if (m_delegate != null)
    				m_delegate.DynamicInvoke(new object[] {m_sender, m_eventArgs});
            
            }
            catch (Exception)
            {

            }
        }

		public static void Trigger(Delegate a_delegate, object sender, System.EventArgs e)
		{
            if (a_delegate == null)
                return;

			EventTriggerThread eventTriggerThread = new EventTriggerThread(a_delegate, sender, e);
			
			// Each call starts its own thread, so handlers from two triggers can run at the same
			// time and finish in either order.
			Thread thread = new Thread(new ThreadStart(eventTriggerThread.ThreadProc));

			thread.Name = "Event Trigger";
			thread.Start();
		}
	}
}
