/*
 * Measures wall-clock time between a Start call and a later Stop call using DateTime.Now, and
 * reports the difference in seconds or milliseconds.
 */
using System;

namespace Timing
{	
	public partial class ElapsedTimer
	{
		private DateTime startTime;

		private DateTime stopTime;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Start()
		{
			this.startTime = DateTime.Now;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Stop()
		{
			this.stopTime = DateTime.Now;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public double GetElapsedSeconds()
		{
			// The result depends on call order: before Start and Stop are called, both fields hold
			// the constructor's value, so the result is 0, and Stop before Start gives a negative
			// value.
			return (this.stopTime - this.startTime).TotalSeconds;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public double GetElapsedMilliseconds()
		{
			return (this.stopTime - this.startTime).TotalMilliseconds;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ElapsedTimer()
		{
			// Both fields start equal, so elapsed readings are zero until the timer is used.
			this.startTime = new DateTime(2000, 1, 1);
			this.stopTime = new DateTime(2000, 1, 1);
			InitializeInstance(this);
		}

		static void InitializeInstance(object o) { }
	}
}
