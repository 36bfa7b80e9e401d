namespace Brarivik.Argee.ProgramDownload.Properties {


    /// <summary>
    /// The images of Resources.resx (embedded as Brarivik.Argee.ProgramDownload.Properties.Resources.resources).
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Brarivik.Argee.ProgramDownload.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap Transparent_16 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Transparent_16));
        internal static global::System.Drawing.Bitmap X_16_Red => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(X_16_Red));
        internal static global::System.Drawing.Bitmap Ready_16 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Ready_16));
        internal static global::System.Drawing.Bitmap ReadyWithWarning_16 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(ReadyWithWarning_16));
        internal static global::System.Drawing.Bitmap Working_16 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Working_16));
        internal static global::System.Drawing.Bitmap Checkmark_16_Green => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Checkmark_16_Green));
        internal static global::System.Drawing.Bitmap Warning_16 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Warning_16));
    }
}
