using System;
using System.Configuration;

namespace MelnoLio.Repository.Common
{
    /// <summary>
    /// Values the program's appSettings hold, read on each use.
    /// </summary>
    public static class AppSettingsManager
    {
        /// <summary>
        /// The appSettings key DeploymentMode, Full or Kiosk in any case. A missing or empty key
        /// gives Full, the enum's default, in which punches are checked against the labor rules;
        /// any other value throws.
        /// </summary>
        public static CommonEnums.DeploymentMode DeploymentMode
        {
            get
            {
                var value = ConfigurationManager.AppSettings["DeploymentMode"];
                if (string.IsNullOrEmpty(value))
                    return CommonEnums.DeploymentMode.Full;
                return (CommonEnums.DeploymentMode)Enum.Parse(typeof(CommonEnums.DeploymentMode), value, true);
            }
        }
    }
}
