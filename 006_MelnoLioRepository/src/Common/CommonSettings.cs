/*
 * Reads named settings from the CommonSettings table into a static list that all getters share.
 * The static constructor loads the list once, and the string getters reload it on every read, so
 * they see database changes at the cost of one query each.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelnoLio.Repository.Common
{
    public static class CommonSettings
    {
        static List<CommonSetting> _settings;

        static CommonSettings()
        {
            Refresh();
        }

        public static void Refresh()
        {
            using (var context = new HRMSEntities())
            {
                _settings = context.CommonSettings.ToList();
            }
        }


        public static string SmtpServer
        {
            get {
                Refresh();
                var value = _settings.Where(s => s.Name == "SmtpServer").FirstOrDefault();
                if (value == null)
                    return string.Empty;
                return value.Value; }
        }

        public static string AdminEmail
        {
            get
            {
                Refresh();
                var value = _settings.Where(s => s.Name == "AdminEmail").FirstOrDefault();
                if (value == null)
                    return string.Empty;
                return value.Value;
            }
        }

        public static DayOfWeek PayPeriodStart
        {
            get
            {
                // There is no reload here, so this reads whatever the last Refresh loaded. A
                // missing row means Friday, and the stored day name is parsed case-insensitively.
                var value = _settings.Where(s => s.Name == "PayPeriodStart").FirstOrDefault();
                if (value == null)
                    return DayOfWeek.Friday;
                return (DayOfWeek)Enum.Parse(typeof(DayOfWeek), value.Value, true);
            }
        }
    }
}
