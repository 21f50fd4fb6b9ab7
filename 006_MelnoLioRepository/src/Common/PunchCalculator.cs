/*
 * Totals hours from a list of punches in list order. Each IN is paired with the punch right after
 * it when that punch is an OUT, and half an hour is taken off any such stretch of six hours or
 * more.
 */
using System;
using System.Collections.Generic;

namespace MelnoLio.Repository.Common
{
	public class PunchCalculator
	{
		private List<Punch> _punches;
		public PunchCalculator(List<Punch> punches)
		{
			_punches = punches;
		}

		public double HoursWorked
		{
			get
			{
				var hoursWorked = 0.0d;
				if (_punches != null && _punches.Count > 1)
				{
					Punch previousPunch = null;
					_punches.ForEach(punch =>
					{
						if (punch.PunchDirection.Equals("OUT", StringComparison.CurrentCultureIgnoreCase) && previousPunch != null
							&& previousPunch.PunchDirection.Equals("IN", StringComparison.CurrentCultureIgnoreCase))
						{
							var diff = (punch.PunchDateTime - previousPunch.PunchDateTime).TotalHours;
							// For example, IN at 08:00 then OUT at 15:00 gives 7 hours, counted as
							// 6.5.
							if (diff >= 6)
								diff -= 0.5;
							hoursWorked += diff;
						}
						previousPunch = punch;
					});
				}
				return hoursWorked;
			}
		}
	}
}
