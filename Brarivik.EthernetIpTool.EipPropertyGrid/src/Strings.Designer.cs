namespace Brarivik.EthernetIpTool.EipPropertyGrid {


    /// <summary>
    /// The texts of Strings.resx (embedded as Brarivik.EthernetIpTool.EipPropertyGrid.Strings.resources).
    /// </summary>
    internal class Strings {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Brarivik.EthernetIpTool.EipPropertyGrid.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string IdRead => ResourceManager.GetString(nameof(IdRead));
        internal static string IdReadSelected => ResourceManager.GetString(nameof(IdReadSelected));
        internal static string IdWrite => ResourceManager.GetString(nameof(IdWrite));
        internal static string IdWriteSelected => ResourceManager.GetString(nameof(IdWriteSelected));
        internal static string IdClose => ResourceManager.GetString(nameof(IdClose));
        internal static string IdReadParameters => ResourceManager.GetString(nameof(IdReadParameters));
        internal static string IdReadSelectedParameters => ResourceManager.GetString(nameof(IdReadSelectedParameters));
        internal static string IdWriteAllParameters => ResourceManager.GetString(nameof(IdWriteAllParameters));
        internal static string IdWriteSelectedParameters => ResourceManager.GetString(nameof(IdWriteSelectedParameters));
        internal static string IdDeviceAddresses => ResourceManager.GetString(nameof(IdDeviceAddresses));
        internal static string IdLanguage => ResourceManager.GetString(nameof(IdLanguage));
        internal static string IdGerman => ResourceManager.GetString(nameof(IdGerman));
        internal static string IdEnglish => ResourceManager.GetString(nameof(IdEnglish));
        internal static string IdInstanceAttributeItem => ResourceManager.GetString(nameof(IdInstanceAttributeItem));
        internal static string IdInstanceDescription => ResourceManager.GetString(nameof(IdInstanceDescription));
        internal static string IdInstanceAttribute => ResourceManager.GetString(nameof(IdInstanceAttribute));
        internal static string IdIpAddress => ResourceManager.GetString(nameof(IdIpAddress));
        internal static string IdIpAddresses => ResourceManager.GetString(nameof(IdIpAddresses));
        internal static string IdCommunicationAddresses => ResourceManager.GetString(nameof(IdCommunicationAddresses));
        internal static string IdSelectedIps => ResourceManager.GetString(nameof(IdSelectedIps));
    }
}
