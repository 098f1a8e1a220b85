using System;
using System.Threading;

namespace DalleRex.CommonLib
{
	/// <summary>
	/// Flag that is set once a given time interval has elapsed.
	/// </summary>
	public class TimeoutFlag : IDisposable
	{
		#region Private Fields
		Timer mobjTimer = null;
		bool mbolStarted = false;
		long mlngInterval = 1000;
		/// <summary>
		/// Starts true so a flag made with the infinite constructor reads as already reached.
		/// </summary>
		bool mbolReached = true;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a new TimeoutFlag object, and sets the timespan
		/// to infinite.
		/// </summary>
		public TimeoutFlag()
		{
			// An infinite due time means the timer never fires until Started is set to true.
			SetupTimer(Timeout.Infinite);
		}

		/// <summary>
		/// Creates a new TimeoutFlag object. The default interval
		/// is 1 second.  The flag will be set once the timeout has
		/// been reached.
		/// </summary>
		/// <param name="alngInterval">The time in milliseconds before the flag is set.</param>
		public TimeoutFlag(long alngInterval)
		{
			// The timer starts counting here, and the passed value is kept as Interval for later
			// starts.
			mlngInterval = alngInterval;
			SetupTimer(alngInterval);
			mbolStarted = true;
			mbolReached = false;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets/Sets the interval before the flag is set.
		/// </summary>
		public long Interval
		{
			get{ return mlngInterval; }
			set{ mlngInterval = value; }
		}

		/// <summary>
		/// Gets whether the flag has been set.
		/// </summary>
		public bool Reached
		{
			get { return mbolReached; }
		}    

		/// <summary>
		/// Gets/Sets whether the flag is counting down.
		/// Changing the value clears the flag and starts or stops the timer.
		/// </summary>
		public bool Started
		{
			get { return mbolStarted; }

			set
			{
				if (mbolStarted != value)
				{
					// Clearing Reached on each change means a stopped and restarted flag must time
					// out again before it reads true.
					mbolReached = false;
					mbolStarted = value;
					SetTimerState(mbolStarted);
				}
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Implements IDisposable.Dispose().
		/// Call this method to immediately release all unmanaged
		/// resources used by TimeoutFlag.  After calling Dispose(),
		/// the object is in an unusable state, and all access to
		/// it's members and properties will result in undefined behavior.
		/// It should be called when you are finished using TimeoutFlag.
		/// </summary>
		public void Dispose()
		{
			if (mobjTimer != null)
				mobjTimer.Dispose();
			mobjTimer = null;
			// After Dispose, Reached reads true.
			mbolReached = true;
		}
		#endregion 

		#region Private Methods
		/// <summary>
		/// Sets up the timer and performs startup functionality.
		/// </summary>
		/// <param name="alngInterval">The time in milliseconds before the flag is set.</param>
		private void SetupTimer(long alngInterval)
		{
			TimerCallback objCallBack = new TimerCallback(TimerHandler);
			// The period equals the due time, but the handler stops the timer on its first
			// callback, so it fires once per start.
			mobjTimer = new Timer(objCallBack, null, alngInterval, alngInterval);
		}

		/// <summary>
		/// Starts/stops the timer.  This method must be implemented in order
		/// to check the Started property in a thread-safe way.  Callbacks from
		/// the System.Threading.Timer class are triggered from a thread pool
		/// thread and thus all proper precautions must be taken when accessing
		/// instance variables.
		/// </summary>
		/// <param name="abolSet">Whether to start or stop the timer</param>
		private void SetTimerState(bool abolSet)
		{
			// A value of -1 stops finite timers. 
			long lngValue = -1; 
			if (abolSet)
			{
				// Interval is read only when starting, so a change takes effect at the next start.
				lngValue = mlngInterval;
			}

			if (mobjTimer != null)
			{
				mobjTimer.Change(lngValue, lngValue);
			}
		}

		/// <summary>
		/// Handles callbacks from the System.Threading.Timer class.
		/// </summary>
		/// <param name="stateInfo">The value passed from the Timer constructor.</param>
		private void TimerHandler(Object stateInfo)
		{
			// Monitors provide a simple way to ensure that two different
			// threads don't attempt to modify two separate but related instance
			// variables in an unsychronized manner.  They are implemented in
			// C# via the "lock" statement.
			lock (this)
			{
				// Stopped first so a second pool callback cannot fire from the periodic timer
				// before the flag is set.
				SetTimerState(false);
				mbolStarted = false;
				mbolReached = true;
			}
		}
		#endregion
	}
}
