#region Using directives

using System;
using System.Threading;

#endregion

namespace Global
{
	/// <summary>
	/// TimeTools implements static methods for time manipulation
	/// </summary>
	public class TimeTools
	{
		/// <summary>
		/// GetTime returns the current UTC time in seconds since 1/1/1970
		/// </summary>
		/// <returns></returns>
		public static uint GetTime()
		{
			System.DateTime Now = System.DateTime.UtcNow;
			System.DateTime Epoch = new System.DateTime(1970, 1, 1);
			TimeSpan Elapsed = Now.Subtract(Epoch);

			// Counts whole seconds only. Example: 1 day 2 h 3 min 4 s gives ((1*24+2)*60+3)*60+4 =
			// 93784.
			long Time = ((Elapsed.Days * 24 + Elapsed.Hours) * 60 + Elapsed.Minutes) * 60 + Elapsed.Seconds;
			// Clamped rather than wrapped, so the uint cast cannot truncate.
			if(Time > 0xFFFFFFFF)
				Time = 0xFFFFFFFF;

			return (uint)Time;
		}

		/// <summary>
		/// GetTick returns the current time for manipulation (ex. timeout)
		/// </summary>
		/// <returns></returns>
		public static uint GetTick()
		{
			// Milliseconds follow the local clock. The modulo keeps the value below 0xFFFFFFFF.
			UInt64 T = (UInt64)(DateTime.Now.Ticks / (TimeSpan.TicksPerMillisecond));
			return (uint) (T % 0xFFFFFFFF);
		}
			
		/// <summary>
		/// GetRelativeTick returns Now - Base supposing 32bit wrap
		/// </summary>
		/// <param name="Now">Time</param>
		/// <param name="Base">Base Time</param>
		/// <returns>Now - Base</returns>
		public static UInt32 GetRelativeTick(UInt32 Now, UInt32 Base)
		{
			// Example: Base 0xFFFFFFF0 and Now 0x10 give 0xF + 0x10 = 31.
			if(Now < Base)
				return (0xFFFFFFFF - Base) + Now;
			else
				return Now - Base;
		}
		
		/// <summary>
		/// Sleep for the specified amount of time
		/// </summary>
		/// <param name="Timeout"></param>
		public static void Sleep(int Timeout)
		{
			// Negative values return at once. Thread.Sleep throws below -1 and treats -1 as
			// infinite.
			if(Timeout >= 0)
				System.Threading.Thread.Sleep(Timeout);
		}
	}
}
