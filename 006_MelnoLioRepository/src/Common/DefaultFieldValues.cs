/*
 * Looks up default values by their key in the DefaultFieldValues table and hands them out as raw
 * strings. The static constructor loads the list, and every property read replaces it, so each
 * read costs one query and reflects current data. A missing key yields an empty string, and
 * parsing into numbers or dates is left to the caller.
 */
using System.Collections.Generic;
using System.Linq;

namespace MelnoLio.Repository.Common
{
    public static class DefaultFieldValues
    {
        /// <summary>
        /// Refresh replaces this list wholesale, and the getters only read it.
        /// </summary>
        static List<DefaultFieldValue> _settings;

        static DefaultFieldValues()
        {
            Refresh();
        }

        /// <summary>
        /// ToList materialises the rows before the context is disposed, so the list stays usable
        /// afterwards.
        /// </summary>
        public static void Refresh()
        {
            using (var context = new HRMSEntities())
            {
                _settings = context.DefaultFieldValues.ToList();
            }
        }

        public static string MaxWorkingHours
        {
            get
            {
                Refresh();
                // FirstOrDefault means that if two rows share a key, whichever row the query
                // returns first wins.
                var value = _settings.Where(x => x.DefaultFieldValueID == "MaxWorkingHours").FirstOrDefault();
                if (value == null)
                    return string.Empty;
                return value.Value;
            }
        }

        public static string MaxWorkingHoursForAmbassador
        {
            get
            {
                Refresh();
                var value = _settings.Where(x => x.DefaultFieldValueID == "MaxWorkingHoursForAmbassador").FirstOrDefault();
                // Every getter below repeats this pattern with its own key, and a stored empty
                // value and a missing row both come back as an empty string.
                if (value == null)
                    return string.Empty;
                return value.Value;
            }
        }

        public static string NewHireRating
        {
            get
            {
                Refresh();
                var value = _settings.Where(x => x.DefaultFieldValueID == "NewHireRating").FirstOrDefault();
                if (value == null)
                    return string.Empty;
                return value.Value;
            }
        }

        public static string SchoolVacationStartDate
        {
            get
            {
                Refresh();
                // Date-named values are plain strings here too, in whatever format is stored.
                var value = _settings.Where(x => x.DefaultFieldValueID == "SchoolVacationStartDate").FirstOrDefault();
                if (value == null)
                    return string.Empty;
                return value.Value;
            }
        }

        public static string SchoolVacationEndDate
        {
            get
            {
                Refresh();
                var value = _settings.Where(x => x.DefaultFieldValueID == "SchoolVacationEndDate").FirstOrDefault();
                if (value == null)
                    return string.Empty;
                return value.Value;
            }
        }

        public static string SeasonStartDate
        {
            get
            {
                Refresh();
                var value = _settings.Where(x => x.DefaultFieldValueID == "SeasonStartDate").FirstOrDefault();
                if (value == null)
                    return string.Empty;
                return value.Value;
            }
        }

        public static string SeasonEndDate
        {
            get
            {
                Refresh();
                var value = _settings.Where(x => x.DefaultFieldValueID == "SeasonEndDate").FirstOrDefault();
                if (value == null)
                    return string.Empty;
                return value.Value;
            }
        }

        public static string ShiftOverlappingMinutes
        {
            get
            {
                Refresh();
                // Like the others, this value is returned unconverted, so an empty result must be
                // handled before any numeric parse.
                var value = _settings.Where(x => x.DefaultFieldValueID == "ShiftOverlappingMinutes").FirstOrDefault();
                if (value == null)
                    return string.Empty;
                return value.Value;
            }
        }

    }
}
