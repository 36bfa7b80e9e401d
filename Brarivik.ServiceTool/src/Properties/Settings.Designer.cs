namespace Brarivik.ServiceTool.Properties {


    /// <summary>
    /// User settings, stored by the LocalFileSettingsProvider in the user's config file.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default => defaultInstance;

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en-US")]
        public string LanguageId {
            get => ((string)(this["LanguageId"]));
            set => this["LanguageId"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoScanAfterStartup {
            get => ((bool)(this["AutoScanAfterStartup"]));
            set => this["AutoScanAfterStartup"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LogTimeCriticalParts {
            get => ((bool)(this["LogTimeCriticalParts"]));
            set => this["LogTimeCriticalParts"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OverrideExistingArgeePrograms {
            get => ((bool)(this["OverrideExistingArgeePrograms"]));
            set => this["OverrideExistingArgeePrograms"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int CheckWinPcap {
            get => ((int)(this["CheckWinPcap"]));
            set => this["CheckWinPcap"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HiddenColumns {
            get => ((string)(this["HiddenColumns"]));
            set => this["HiddenColumns"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EthernetIpFeaturesActive {
            get => ((bool)(this["EthernetIpFeaturesActive"]));
            set => this["EthernetIpFeaturesActive"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DHCP_AdapterIndex {
            get => ((int)(this["DHCP_AdapterIndex"]));
            set => this["DHCP_AdapterIndex"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("86400")]
        public uint DHCP_PoolLeaseTime {
            get => ((uint)(this["DHCP_PoolLeaseTime"]));
            set => this["DHCP_PoolLeaseTime"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DHCP_LeaseTimePermanent {
            get => ((bool)(this["DHCP_LeaseTimePermanent"]));
            set => this["DHCP_LeaseTimePermanent"] = value;
        }

        public override void Save() {
            // Mono's provider writes a value still taken from its default as empty, so each one is set once.
            foreach (global::System.Configuration.SettingsPropertyValue value in PropertyValues) {
                if (value.UsingDefaultValue) {
                    value.PropertyValue = value.PropertyValue;
                }
            }
            base.Save();
        }
    }
}
