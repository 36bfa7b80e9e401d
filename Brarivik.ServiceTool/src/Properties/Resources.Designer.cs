namespace Brarivik.ServiceTool.Properties {


    /// <summary>
    /// The images of Resources.resx (embedded as Brarivik.ServiceTool.Properties.Resources.resources).
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Brarivik.ServiceTool.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap Argee2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Argee2));
        internal static global::System.Drawing.Bitmap AutoScanActiveZenleto => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(AutoScanActiveZenleto));
        internal static global::System.Drawing.Bitmap AutoScanInactive => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(AutoScanInactive));
        internal static global::System.Drawing.Bitmap Beep => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Beep));
        internal static global::System.Drawing.Bitmap Chinese2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Chinese2));
        internal static global::System.Drawing.Bitmap CloseProgram2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(CloseProgram2));
        internal static global::System.Drawing.Bitmap Copy2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Copy2));
        internal static global::System.Drawing.Bitmap DeleteArgeeProgram => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(DeleteArgeeProgram));
        internal static global::System.Drawing.Bitmap DHCPStart2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(DHCPStart2));
        internal static global::System.Drawing.Bitmap DHCPStop2Zenleto => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(DHCPStop2Zenleto));
        internal static global::System.Drawing.Bitmap Download_32 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Download_32));
        internal static global::System.Drawing.Bitmap DownloadArgeeProgram => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(DownloadArgeeProgram));
        internal static global::System.Drawing.Bitmap EIP => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(EIP));
        internal static global::System.Drawing.Bitmap English2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(English2));
        internal static global::System.Drawing.Bitmap FactoryReset2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(FactoryReset2));
        internal static global::System.Drawing.Bitmap France2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(France2));
        internal static global::System.Drawing.Bitmap German2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(German2));
        internal static global::System.Drawing.Bitmap Italian2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Italian2));
        internal static global::System.Drawing.Bitmap LockArgeeProgram => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(LockArgeeProgram));
        internal static global::System.Drawing.Bitmap PencilEdit3 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(PencilEdit3));
        internal static global::System.Drawing.Bitmap Portugese2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Portugese2));
        internal static global::System.Drawing.Bitmap Reboot => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Reboot));
        internal static global::System.Drawing.Bitmap Rfid16 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Rfid16));
        internal static global::System.Drawing.Bitmap Search2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Search2));
        internal static global::System.Drawing.Bitmap SetTime => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(SetTime));
        internal static global::System.Drawing.Bitmap Settings => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Settings));
        internal static global::System.Drawing.Bitmap Spain2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Spain2));
        internal static global::System.Drawing.Bitmap SwitchOff => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(SwitchOff));
        internal static global::System.Drawing.Bitmap SwitchOnZenleto => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(SwitchOnZenleto));
        internal static global::System.Drawing.Bitmap UnlockArgeeProgram => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(UnlockArgeeProgram));
        internal static global::System.Drawing.Bitmap WinkOff_16 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(WinkOff_16));
        internal static global::System.Drawing.Bitmap WinkOff3 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(WinkOff3));
        internal static global::System.Drawing.Bitmap WinkOnZenleto => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(WinkOnZenleto));
        internal static global::System.Drawing.Bitmap WinkOnZenleto_16 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(WinkOnZenleto_16));
        internal static global::System.Drawing.Bitmap Zenleto_Box_Logo_RGB_RED_50 => (global::System.Drawing.Bitmap)ResourceManager.GetObject(nameof(Zenleto_Box_Logo_RGB_RED_50));
    }
}
