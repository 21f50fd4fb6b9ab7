namespace MelnoLio.Web.Properties
{
    /// <summary>
    /// The web application's settings (section applicationSettings/MelnoLio.Web.Properties.Settings of Web.config).
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// The ADP company code, named in the payroll export file PR{code}EPI.CSV.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MEL")]
        public string AdpCompanyCode
        {
            get
            {
                return ((string)(this["AdpCompanyCode"]));
            }
        }
    }
}
