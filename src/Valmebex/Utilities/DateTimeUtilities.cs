using System;

namespace Valmebex.Utilities
{
	public class DateTimeUtilities
	{
		public static DateTime RoundDateTimeDown(DateTime dtValue, TimeSpan tsInterval)
		{
			// Only the millisecond part is removed first, so every branch below works on a value
			// with whole seconds.
			DateTime dtReturn = dtValue.AddMilliseconds(-dtValue.Millisecond);

			if (tsInterval.Days >= 365)
			{ //  Round down to the beginning of the year.

				dtReturn -= new TimeSpan(dtReturn.DayOfYear - 1, 0, 0, 0);
				dtReturn -= dtReturn.TimeOfDay;
			}
			else if (tsInterval.Days >= 28)
			{ //  Round down to the beginning of the month.

				dtReturn -= new TimeSpan(dtReturn.Day - 1, 0, 0, 0);
				dtReturn -= dtReturn.TimeOfDay;

			}
			else if (tsInterval.Days >= 7)
			{ //  Round down to the beginning of the week.

				// DayOfWeek runs from Sunday as 0 to Saturday as 6; this steps back to Monday, so a
				// Sunday goes back six days.
				while (dtReturn.DayOfWeek != DayOfWeek.Monday)
					dtReturn -= new TimeSpan(1, 0, 0, 0);

				dtReturn -= dtReturn.TimeOfDay;
			}
			else if (tsInterval.Days > 0)
			{ //  Round down to the beginning of the day.

				dtReturn = new DateTime(dtValue.Year,
										dtValue.Month,
										dtValue.Day);
			}
			else
			{ //  Round down to the nearest seconds interval.

				// The step is the seconds since midnight modulo the interval; for 10:07:45 with a
				// 5 minute interval, 36465 % 300 = 165, giving 10:05:00. A zero interval divides
				// by zero.
				dtReturn = dtReturn.AddSeconds(-((int)Math.Round(dtReturn.TimeOfDay.TotalSeconds)
													% (int)tsInterval.TotalSeconds));
			}

			return dtReturn;
		}

		private static DateTime C_BASE_DATE = new DateTime(1970, 1, 1, 0, 0, 0);	// Base date, 1 Jan 1970 0:00

		public static DateTime GetDateTimeFromTimeT(UInt32 time_t)
		{
			// Time values count seconds from this base; for example 86400 gives 2 Jan 1970 0:00.
			return C_BASE_DATE.AddSeconds(time_t);
		}

		public static DateTime GetDateTimeFromTimeT(UInt32 time_t, int iDLLFunctionResult)
		{
			// Zero means the call that produced time_t succeeded; any other result gives DateTime
			// ticks 0.
			if (iDLLFunctionResult == 0)
                return GetDateTimeFromTimeT(time_t);
			else
				return new DateTime(0);
		}

		public static UInt32 GetTimeTFromDateTime(DateTime dtValue)
		{
			TimeSpan objTimeSpan = dtValue - C_BASE_DATE;

			// A date before the base date gives negative seconds, which do not fit in UInt32.
			return (UInt32)objTimeSpan.TotalSeconds;
		}
	}
}
