using System;
using System.Configuration;

namespace MelnoLio.Repository.ADPEmployeeService
{
    /// <summary>
    /// ADP pull settings read from the program's appSettings.
    /// </summary>
    public class AdpAppSetting
    {
        /// <summary>
        /// Number of workers asked for per page ($top): the appSetting ADPPageSize, or 100 when it
        /// is not set.
        /// </summary>
        public int PageSize { get; private set; }

        /// <summary>
        /// AdpAppSetting constructor
        /// </summary>
        public AdpAppSetting()
        {
            string pageSize = ConfigurationManager.AppSettings["ADPPageSize"];
            PageSize = string.IsNullOrEmpty(pageSize) ? 100 : Convert.ToInt32(pageSize);
        }
    }
}
