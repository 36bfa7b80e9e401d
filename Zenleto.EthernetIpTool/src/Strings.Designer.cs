namespace Zenleto.EthernetIpTool {


    /// <summary>
    /// The texts of Strings.resx (embedded as Zenleto.EthernetIpTool.Strings.resources).
    /// </summary>
    internal class Strings {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Zenleto.EthernetIpTool.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string IdPortConfiguration => ResourceManager.GetString(nameof(IdPortConfiguration));
        internal static string IdParametersReadFrom => ResourceManager.GetString(nameof(IdParametersReadFrom));
        internal static string IdParametersWrittenTo => ResourceManager.GetString(nameof(IdParametersWrittenTo));
        internal static string IdNoAnswerFrom => ResourceManager.GetString(nameof(IdNoAnswerFrom));
    }
}
