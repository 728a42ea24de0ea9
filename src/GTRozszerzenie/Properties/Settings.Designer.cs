namespace GTRozszerzenie.Properties
{
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        // Bound to textBoxPrefiks and saved when the window closes, so the prefix comes back at
        // the next start.
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string eanPrefiks
        {
            get { return ((string)(this["eanPrefiks"])); }
            set { this["eanPrefiks"] = value; }
        }
    }
}
