namespace Brarivik.EthernetIpTool.EipPropertyGrid.Properties {


    /// <summary>
    /// User settings, stored by the LocalFileSettingsProvider in the user's config file.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default => defaultInstance;
    }
}
