namespace Brarivik.EthernetIpTool.EipPropertyGrid.Properties {


    /// <summary>
    /// The images of Resources.resx (embedded as Brarivik.EthernetIpTool.EipPropertyGrid.Properties.Resources.resources).
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Brarivik.EthernetIpTool.EipPropertyGrid.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap German2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(German2));
        internal static global::System.Drawing.Bitmap English2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(English2));
        internal static global::System.Drawing.Bitmap IP => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(IP));
        internal static global::System.Drawing.Bitmap ReadAll2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(ReadAll2));
        internal static global::System.Drawing.Bitmap ReadSelected2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(ReadSelected2));
        internal static global::System.Drawing.Bitmap WriteAll2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(WriteAll2));
        internal static global::System.Drawing.Bitmap WriteSelected2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(WriteSelected2));
        internal static global::System.Drawing.Bitmap CloseProgram2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(CloseProgram2));
        internal static global::System.Drawing.Bitmap Class_0xF5 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Class_0xF5));
        internal static global::System.Drawing.Bitmap Class_0xF6 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Class_0xF6));
    }
}
