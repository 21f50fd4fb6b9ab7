/*
 * Extension helpers that reshape time-of-day values. Midnight becomes 24:00 or 23:59, and hours
 * and minutes are packed into one decimal read as hours.minutes, not as a fraction of an hour. The
 * byte-array crop only forwards to CommonMethods.Crop.
 */
using System;
namespace MelnoLio.Repository.Common
{
    public static class CommonExtensionClass
    {
        public static TimeSpan Format24Hours(this TimeSpan ts)
        {
            // Only the hours and minutes fields are checked, so a span of exactly one day also
            // becomes 24:00.
            if (ts.Hours == 0 && ts.Minutes == 0)
                ts = new TimeSpan(24, 0, 0);
            return ts;
        }

        public static TimeSpan? Format24Hours(this TimeSpan? ts)
        {
            if (ts.HasValue && ts.HasValue && ts.Value.Hours == 0 && ts.Value.Minutes == 0)
                ts = new TimeSpan(24, 0, 0);
            return ts;
        }
        public static decimal Format24HoursForShiftTime(this TimeSpan ts)
        {
            decimal t = Convert.ToDecimal(ts.Hours);
            if (t == 0)
                t = 24;
            // Minutes become two decimal digits: 13:05 gives 13.05, and 00:30 gives 24.30.
            decimal s = Convert.ToDecimal(t + "." + ts.Minutes.ToString("00"));//for minutes
            return s;
        }

        public static decimal? Format24HoursForWorkingLimit(this TimeSpan? ts)
        {
            // A null input returns 0 rather than null.
            decimal s = 0;
            if (ts.HasValue && ts.HasValue)
            {
                decimal h = Convert.ToDecimal(ts.Value.Hours);
                decimal m = Convert.ToDecimal(ts.Value.Minutes);
                // Midnight maps to 23.59, while 00:30 keeps its minutes and gives 23.30.
                if (h == 0)
                {
                    h = 23;
                    if (m == 0)
                    { 
                        m = 59;
                    }
                }
                s = Convert.ToDecimal(h + "." + m.ToString("00"));
            }
            return s;
        }

        /// <summary>
        /// The image cropped to width by height around the anchor, as CommonMethods.Crop gives it.
        /// </summary>
        public static System.IO.MemoryStream Crop(this byte[] image, int width, int height, CommonEnums.AnchorPosition anchor)
        {
            return CommonMethods.Crop(image, width, height, anchor);
        }
        
        
    }
}
