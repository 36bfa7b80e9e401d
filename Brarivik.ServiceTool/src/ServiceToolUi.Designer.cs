namespace Brarivik.ServiceTool
{
    public partial class ServiceToolUi : System.Windows.Forms.Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Brarivik.ServiceTool.ServiceToolUi));
            this._listView = new System.Windows.Forms.ListView();
            this.ImageList1 = new System.Windows.Forms.ImageList(this.components);
            this.ToolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenu = new System.Windows.Forms.ToolStrip();
            this.ButtonSearch = new System.Windows.Forms.ToolStripButton();
            this.ButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.ButtonWink = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton_Reset = new System.Windows.Forms.ToolStripDropDownButton();
            this.ToolStripMenuItem_PowerReset = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_NetworkReset = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_CompleteFactoryReset = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_LegacyFactoryReset = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_CombinedFactoryReset = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_SetClock = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_RfidHfReaderSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_AutoScan = new System.Windows.Forms.ToolStripMenuItem();
            this.checkWinPcapOnStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ButtonCopyMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.ButtonCopyAll = new System.Windows.Forms.ToolStripMenuItem();
            this.ButtonCopyIP = new System.Windows.Forms.ToolStripMenuItem();
            this.ButtonCopyMAC = new System.Windows.Forms.ToolStripMenuItem();
            this.ButtonLanguage = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.Button_DHCP = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_PortConfiguration = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_ViewMode = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_FirmwareDownload = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton_Argee = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem_LoadArgeeProgram = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_OverwriteArgeeProgram = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_DisableArgeeProgram = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_LockArgeeProgram = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_UnlockArgeeProgram = new System.Windows.Forms.ToolStripMenuItem();
            this.enableARGEEProgramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.readLoginStatusToolStripMenuItem_ReadLoginStatus = new System.Windows.Forms.ToolStripMenuItem();
            this.loginToolStripMenuItem_Login = new System.Windows.Forms.ToolStripMenuItem();
            this.logoutToolStripMenuItem_Logout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButton_Beep = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem_EnableMaster = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_DisableMaster = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Discovery = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_EraseScanlist = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_NetworkWink = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButton_Features = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripComboBox_IbtpOnOff = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripComboBox_MtxpOnOff = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripComboBox_DcpOnOff = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripComboBox_ArgeeOnOff = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripComboBox_BeepOnOff = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripComboBox_CheckFunctionAvailabilityOnOff = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripMenuItem_DhcpServerListImport = new System.Windows.Forms.ToolStripMenuItem();
            this.ListToolStripMenuItem_LogInteralDeviceList = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_ShowActiveProtocols = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_IbtpTestForm = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator_BeforeExit = new System.Windows.Forms.ToolStripSeparator();
            this.ButtonExit = new System.Windows.Forms.ToolStripButton();
            this.toolStripMenuItem_Columns = new System.Windows.Forms.ToolStripDropDownButton();
            this.TimerWink = new System.Windows.Forms.Timer(this.components);
            this.Label_TestInfos = new System.Windows.Forms.Label();
            this.TimerScan = new System.Windows.Forms.Timer(this.components);
            this.ToolStripProgressBar_Scan = new System.Windows.Forms.ToolStripProgressBar();
            this.ToolStripStatusLabel_Status = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusBar = new System.Windows.Forms.StatusStrip();
            this.tableLayoutPanel_All = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel_Header = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox_HeaderLeft = new System.Windows.Forms.PictureBox();
            this.pictureBox_HeaderRight = new System.Windows.Forms.PictureBox();
            this.openFileDialog_DhcpServerListImport = new System.Windows.Forms.OpenFileDialog();
            this.toolStripMenu.SuspendLayout();
            this.StatusBar.SuspendLayout();
            this.tableLayoutPanel_All.SuspendLayout();
            this.tableLayoutPanel_Header.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_HeaderLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_HeaderRight)).BeginInit();
            this.SuspendLayout();
            // 
            // _listView
            // 
            resources.ApplyResources(this._listView, "_listView");
            this._listView.FullRowSelect = true;
            this._listView.GridLines = true;
            this._listView.HideSelection = false;
            this._listView.LargeImageList = this.ImageList1;
            this._listView.Name = "_listView";
            this._listView.ShowItemToolTips = true;
            this._listView.UseCompatibleStateImageBehavior = false;
            this._listView.View = System.Windows.Forms.View.Details;
            this._listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ListView_ColumnClick);
            this._listView.SelectedIndexChanged += new System.EventHandler(this.ListView_SelectedIndexChanged);
            this._listView.DoubleClick += new System.EventHandler(this.ListView_DoubleClick);
            this._listView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ListView_MouseClick);
            // 
            // ImageList1
            // 
            this.ImageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImageList1.ImageStream")));
            this.ImageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.ImageList1.Images.SetKeyName(0, "downBlack.ico");
            this.ImageList1.Images.SetKeyName(1, "upBlack.ico");
            this.ImageList1.Images.SetKeyName(2, "Zenleto.ico");
            // 
            // ToolStripSeparator3
            // 
            this.ToolStripSeparator3.Name = "ToolStripSeparator3";
            resources.ApplyResources(this.ToolStripSeparator3, "ToolStripSeparator3");
            // 
            // ToolStripSeparator1
            // 
            this.ToolStripSeparator1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ToolStripSeparator1.Name = "ToolStripSeparator1";
            resources.ApplyResources(this.ToolStripSeparator1, "ToolStripSeparator1");
            // 
            // toolStripMenu
            // 
            resources.ApplyResources(this.toolStripMenu, "toolStripMenu");
            this.toolStripMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ButtonSearch,
            this.ToolStripSeparator1,
            this.ButtonEdit,
            this.ButtonWink,
            this.toolStripDropDownButton_Reset,
            this.ToolStripSeparator2,
            this.ButtonCopyMenu,
            this.ButtonLanguage,
            this.toolStripSeparator6,
            this.Button_DHCP,
            this.toolStripButton_PortConfiguration,
            this.ToolStripSeparator3,
            this.toolStripButton_ViewMode,
            this.toolStripSeparator4,
            this.toolStripButton_FirmwareDownload,
            this.toolStripDropDownButton_Argee,
            this.toolStripDropDownButton_Beep,
            this.toolStripDropDownButton_Features,
            this.toolStripSeparator_BeforeExit,
            this.ButtonExit,
            this.toolStripMenuItem_Columns});
            this.toolStripMenu.Name = "toolStripMenu";
            this.toolStripMenu.Stretch = true;
            this.toolStripMenu.TabStop = true;
            // 
            // ButtonSearch
            // 
            this.ButtonSearch.AutoToolTip = false;
            this.ButtonSearch.Image = global::Brarivik.ServiceTool.Properties.Resources.Search2;
            resources.ApplyResources(this.ButtonSearch, "ButtonSearch");
            this.ButtonSearch.Name = "ButtonSearch";
            this.ButtonSearch.Click += new System.EventHandler(this.ButtonSearch_Click);
            // 
            // ButtonEdit
            // 
            this.ButtonEdit.AutoToolTip = false;
            this.ButtonEdit.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.ButtonEdit, "ButtonEdit");
            this.ButtonEdit.Image = global::Brarivik.ServiceTool.Properties.Resources.PencilEdit3;
            this.ButtonEdit.Name = "ButtonEdit";
            this.ButtonEdit.Click += new System.EventHandler(this.ButtonEdit_Click);
            // 
            // ButtonWink
            // 
            this.ButtonWink.AutoToolTip = false;
            this.ButtonWink.CheckOnClick = true;
            resources.ApplyResources(this.ButtonWink, "ButtonWink");
            this.ButtonWink.Image = global::Brarivik.ServiceTool.Properties.Resources.WinkOff3;
            this.ButtonWink.Name = "ButtonWink";
            this.ButtonWink.Click += new System.EventHandler(this.ButtonWink_Click);
            // 
            // toolStripDropDownButton_Reset
            // 
            this.toolStripDropDownButton_Reset.AutoToolTip = false;
            this.toolStripDropDownButton_Reset.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_PowerReset,
            this.ToolStripMenuItem_NetworkReset,
            this.ToolStripMenuItem_CompleteFactoryReset,
            this.ToolStripMenuItem_LegacyFactoryReset,
            this.ToolStripMenuItem_CombinedFactoryReset,
            this.ToolStripMenuItem_SetClock,
            this.toolStripMenuItem_RfidHfReaderSetup,
            this.toolStripMenuItem_AutoScan,
            this.checkWinPcapOnStartToolStripMenuItem});
            this.toolStripDropDownButton_Reset.Image = global::Brarivik.ServiceTool.Properties.Resources.Settings;
            resources.ApplyResources(this.toolStripDropDownButton_Reset, "toolStripDropDownButton_Reset");
            this.toolStripDropDownButton_Reset.Name = "toolStripDropDownButton_Reset";
            // 
            // ToolStripMenuItem_PowerReset
            // 
            this.ToolStripMenuItem_PowerReset.Image = global::Brarivik.ServiceTool.Properties.Resources.Reboot;
            this.ToolStripMenuItem_PowerReset.Name = "ToolStripMenuItem_PowerReset";
            resources.ApplyResources(this.ToolStripMenuItem_PowerReset, "ToolStripMenuItem_PowerReset");
            this.ToolStripMenuItem_PowerReset.Click += new System.EventHandler(this.PowerResetToolStripMenuItem_Click);
            // 
            // ToolStripMenuItem_NetworkReset
            // 
            resources.ApplyResources(this.ToolStripMenuItem_NetworkReset, "ToolStripMenuItem_NetworkReset");
            this.ToolStripMenuItem_NetworkReset.Name = "ToolStripMenuItem_NetworkReset";
            this.ToolStripMenuItem_NetworkReset.Click += new System.EventHandler(this.networkResetToolStripMenuItem_Click);
            // 
            // ToolStripMenuItem_CompleteFactoryReset
            // 
            this.ToolStripMenuItem_CompleteFactoryReset.Image = global::Brarivik.ServiceTool.Properties.Resources.FactoryReset2;
            this.ToolStripMenuItem_CompleteFactoryReset.Name = "ToolStripMenuItem_CompleteFactoryReset";
            resources.ApplyResources(this.ToolStripMenuItem_CompleteFactoryReset, "ToolStripMenuItem_CompleteFactoryReset");
            this.ToolStripMenuItem_CompleteFactoryReset.Click += new System.EventHandler(this.CompleteFactoryResetToolStripMenuItem_Click);
            // 
            // ToolStripMenuItem_LegacyFactoryReset
            // 
            this.ToolStripMenuItem_LegacyFactoryReset.Image = global::Brarivik.ServiceTool.Properties.Resources.FactoryReset2;
            this.ToolStripMenuItem_LegacyFactoryReset.Name = "ToolStripMenuItem_LegacyFactoryReset";
            resources.ApplyResources(this.ToolStripMenuItem_LegacyFactoryReset, "ToolStripMenuItem_LegacyFactoryReset");
            this.ToolStripMenuItem_LegacyFactoryReset.Click += new System.EventHandler(this.legacyFactoryResetToolStripMenuItem_Click);
            // 
            // ToolStripMenuItem_CombinedFactoryReset
            // 
            this.ToolStripMenuItem_CombinedFactoryReset.Image = global::Brarivik.ServiceTool.Properties.Resources.FactoryReset2;
            this.ToolStripMenuItem_CombinedFactoryReset.Name = "ToolStripMenuItem_CombinedFactoryReset";
            resources.ApplyResources(this.ToolStripMenuItem_CombinedFactoryReset, "ToolStripMenuItem_CombinedFactoryReset");
            this.ToolStripMenuItem_CombinedFactoryReset.Click += new System.EventHandler(this.ToolStripMenuItem_CombinedFactoryReset_Click);
            // 
            // ToolStripMenuItem_SetClock
            // 
            this.ToolStripMenuItem_SetClock.Image = global::Brarivik.ServiceTool.Properties.Resources.SetTime;
            this.ToolStripMenuItem_SetClock.Name = "ToolStripMenuItem_SetClock";
            resources.ApplyResources(this.ToolStripMenuItem_SetClock, "ToolStripMenuItem_SetClock");
            this.ToolStripMenuItem_SetClock.Click += new System.EventHandler(this.ToolStripMenuItem_SetClock_Click);
            // 
            // toolStripMenuItem_RfidHfReaderSetup
            // 
            this.toolStripMenuItem_RfidHfReaderSetup.Image = global::Brarivik.ServiceTool.Properties.Resources.Rfid16;
            this.toolStripMenuItem_RfidHfReaderSetup.Name = "toolStripMenuItem_RfidHfReaderSetup";
            resources.ApplyResources(this.toolStripMenuItem_RfidHfReaderSetup, "toolStripMenuItem_RfidHfReaderSetup");
            this.toolStripMenuItem_RfidHfReaderSetup.Click += new System.EventHandler(this.toolStripMenuItem_RfidHfReaderSetup_Click);
            // 
            // toolStripMenuItem_AutoScan
            // 
            this.toolStripMenuItem_AutoScan.Image = global::Brarivik.ServiceTool.Properties.Resources.AutoScanInactive;
            this.toolStripMenuItem_AutoScan.Name = "toolStripMenuItem_AutoScan";
            resources.ApplyResources(this.toolStripMenuItem_AutoScan, "toolStripMenuItem_AutoScan");
            this.toolStripMenuItem_AutoScan.Click += new System.EventHandler(this.toolStripMenuItem_AutoScan_Click);
            // 
            // checkWinPcapOnStartToolStripMenuItem
            // 
            this.checkWinPcapOnStartToolStripMenuItem.CheckOnClick = true;
            this.checkWinPcapOnStartToolStripMenuItem.Name = "checkWinPcapOnStartToolStripMenuItem";
            resources.ApplyResources(this.checkWinPcapOnStartToolStripMenuItem, "checkWinPcapOnStartToolStripMenuItem");
            this.checkWinPcapOnStartToolStripMenuItem.Click += new System.EventHandler(this.checkWinPcapOnStartToolStripMenuItem_Click);
            // 
            // ToolStripSeparator2
            // 
            this.ToolStripSeparator2.Name = "ToolStripSeparator2";
            resources.ApplyResources(this.ToolStripSeparator2, "ToolStripSeparator2");
            // 
            // ButtonCopyMenu
            // 
            this.ButtonCopyMenu.AutoToolTip = false;
            this.ButtonCopyMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ButtonCopyAll,
            this.ButtonCopyIP,
            this.ButtonCopyMAC});
            this.ButtonCopyMenu.Image = global::Brarivik.ServiceTool.Properties.Resources.Copy2;
            resources.ApplyResources(this.ButtonCopyMenu, "ButtonCopyMenu");
            this.ButtonCopyMenu.Name = "ButtonCopyMenu";
            this.ButtonCopyMenu.Click += new System.EventHandler(this.ButtonCopyMenu_Click);
            // 
            // ButtonCopyAll
            // 
            this.ButtonCopyAll.Image = global::Brarivik.ServiceTool.Properties.Resources.Copy2;
            this.ButtonCopyAll.Name = "ButtonCopyAll";
            resources.ApplyResources(this.ButtonCopyAll, "ButtonCopyAll");
            this.ButtonCopyAll.Click += new System.EventHandler(this.ButtonCopyAll_Click);
            // 
            // ButtonCopyIP
            // 
            this.ButtonCopyIP.Image = global::Brarivik.ServiceTool.Properties.Resources.Copy2;
            this.ButtonCopyIP.Name = "ButtonCopyIP";
            resources.ApplyResources(this.ButtonCopyIP, "ButtonCopyIP");
            this.ButtonCopyIP.Click += new System.EventHandler(this.ButtonCopyIP_Click);
            // 
            // ButtonCopyMAC
            // 
            this.ButtonCopyMAC.Image = global::Brarivik.ServiceTool.Properties.Resources.Copy2;
            this.ButtonCopyMAC.Name = "ButtonCopyMAC";
            resources.ApplyResources(this.ButtonCopyMAC, "ButtonCopyMAC");
            this.ButtonCopyMAC.Click += new System.EventHandler(this.ButtonCopyMAC_Click);
            // 
            // ButtonLanguage
            // 
            this.ButtonLanguage.AutoToolTip = false;
            this.ButtonLanguage.Image = global::Brarivik.ServiceTool.Properties.Resources.English2;
            resources.ApplyResources(this.ButtonLanguage, "ButtonLanguage");
            this.ButtonLanguage.Name = "ButtonLanguage";
            this.ButtonLanguage.ButtonClick += new System.EventHandler(this.ButtonLanguage_ButtonClick);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // Button_DHCP
            // 
            this.Button_DHCP.AutoToolTip = false;
            this.Button_DHCP.Image = global::Brarivik.ServiceTool.Properties.Resources.DHCPStart2;
            resources.ApplyResources(this.Button_DHCP, "Button_DHCP");
            this.Button_DHCP.Name = "Button_DHCP";
            this.Button_DHCP.Tag = "OnlyShowInExpertMode";
            this.Button_DHCP.Click += new System.EventHandler(this.Button_DHCP_Click);
            // 
            // toolStripButton_PortConfiguration
            // 
            this.toolStripButton_PortConfiguration.AutoToolTip = false;
            this.toolStripButton_PortConfiguration.Image = global::Brarivik.ServiceTool.Properties.Resources.EIP;
            resources.ApplyResources(this.toolStripButton_PortConfiguration, "toolStripButton_PortConfiguration");
            this.toolStripButton_PortConfiguration.Name = "toolStripButton_PortConfiguration";
            this.toolStripButton_PortConfiguration.Tag = "OnlyShowInExpertMode";
            this.toolStripButton_PortConfiguration.Click += new System.EventHandler(this.toolStripButton_PortConfiguration_Click);
            // 
            // toolStripButton_ViewMode
            // 
            this.toolStripButton_ViewMode.AutoToolTip = false;
            this.toolStripButton_ViewMode.Image = global::Brarivik.ServiceTool.Properties.Resources.SwitchOff;
            resources.ApplyResources(this.toolStripButton_ViewMode, "toolStripButton_ViewMode");
            this.toolStripButton_ViewMode.Name = "toolStripButton_ViewMode";
            this.toolStripButton_ViewMode.Click += new System.EventHandler(this.toolStripButton_ViewMode_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripButton_FirmwareDownload
            // 
            this.toolStripButton_FirmwareDownload.AutoToolTip = false;
            this.toolStripButton_FirmwareDownload.Image = global::Brarivik.ServiceTool.Properties.Resources.Download_32;
            resources.ApplyResources(this.toolStripButton_FirmwareDownload, "toolStripButton_FirmwareDownload");
            this.toolStripButton_FirmwareDownload.Name = "toolStripButton_FirmwareDownload";
            this.toolStripButton_FirmwareDownload.Tag = "OnlyShowInExpertMode";
            this.toolStripButton_FirmwareDownload.Click += new System.EventHandler(this.toolStripButton_FirmwareDownload_Click);
            // 
            // toolStripDropDownButton_Argee
            // 
            this.toolStripDropDownButton_Argee.AutoToolTip = false;
            this.toolStripDropDownButton_Argee.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_LoadArgeeProgram,
            this.toolStripMenuItem_OverwriteArgeeProgram,
            this.toolStripMenuItem_DisableArgeeProgram,
            this.toolStripMenuItem_LockArgeeProgram,
            this.toolStripMenuItem_UnlockArgeeProgram,
            this.enableARGEEProgramToolStripMenuItem,
            this.readLoginStatusToolStripMenuItem_ReadLoginStatus,
            this.loginToolStripMenuItem_Login,
            this.logoutToolStripMenuItem_Logout});
            this.toolStripDropDownButton_Argee.Image = global::Brarivik.ServiceTool.Properties.Resources.Argee2;
            resources.ApplyResources(this.toolStripDropDownButton_Argee, "toolStripDropDownButton_Argee");
            this.toolStripDropDownButton_Argee.Name = "toolStripDropDownButton_Argee";
            this.toolStripDropDownButton_Argee.Tag = "OnlyShowInExpertMode";
            this.toolStripDropDownButton_Argee.Click += new System.EventHandler(this.toolStripDropDownButton_Argee_Click);
            // 
            // toolStripMenuItem_LoadArgeeProgram
            // 
            this.toolStripMenuItem_LoadArgeeProgram.Image = global::Brarivik.ServiceTool.Properties.Resources.DownloadArgeeProgram;
            this.toolStripMenuItem_LoadArgeeProgram.Name = "toolStripMenuItem_LoadArgeeProgram";
            resources.ApplyResources(this.toolStripMenuItem_LoadArgeeProgram, "toolStripMenuItem_LoadArgeeProgram");
            this.toolStripMenuItem_LoadArgeeProgram.Click += new System.EventHandler(this.toolStripMenuItem_LoadArgeeProgram_Click);
            // 
            // toolStripMenuItem_OverwriteArgeeProgram
            // 
            this.toolStripMenuItem_OverwriteArgeeProgram.Image = global::Brarivik.ServiceTool.Properties.Resources.DeleteArgeeProgram;
            this.toolStripMenuItem_OverwriteArgeeProgram.Name = "toolStripMenuItem_OverwriteArgeeProgram";
            resources.ApplyResources(this.toolStripMenuItem_OverwriteArgeeProgram, "toolStripMenuItem_OverwriteArgeeProgram");
            this.toolStripMenuItem_OverwriteArgeeProgram.Click += new System.EventHandler(this.toolStripMenuItem_OverwriteArgeeProgram_Click);
            // 
            // toolStripMenuItem_DisableArgeeProgram
            // 
            this.toolStripMenuItem_DisableArgeeProgram.Image = global::Brarivik.ServiceTool.Properties.Resources.DeleteArgeeProgram;
            this.toolStripMenuItem_DisableArgeeProgram.Name = "toolStripMenuItem_DisableArgeeProgram";
            resources.ApplyResources(this.toolStripMenuItem_DisableArgeeProgram, "toolStripMenuItem_DisableArgeeProgram");
            this.toolStripMenuItem_DisableArgeeProgram.Click += new System.EventHandler(this.DisableARGEEProgramToolStripMenuItem_Click);
            // 
            // toolStripMenuItem_LockArgeeProgram
            // 
            this.toolStripMenuItem_LockArgeeProgram.Image = global::Brarivik.ServiceTool.Properties.Resources.LockArgeeProgram;
            this.toolStripMenuItem_LockArgeeProgram.Name = "toolStripMenuItem_LockArgeeProgram";
            resources.ApplyResources(this.toolStripMenuItem_LockArgeeProgram, "toolStripMenuItem_LockArgeeProgram");
            this.toolStripMenuItem_LockArgeeProgram.Click += new System.EventHandler(this.toolStripMenuItem_LockArgeeProgram_Click);
            // 
            // toolStripMenuItem_UnlockArgeeProgram
            // 
            this.toolStripMenuItem_UnlockArgeeProgram.Image = global::Brarivik.ServiceTool.Properties.Resources.UnlockArgeeProgram;
            this.toolStripMenuItem_UnlockArgeeProgram.Name = "toolStripMenuItem_UnlockArgeeProgram";
            resources.ApplyResources(this.toolStripMenuItem_UnlockArgeeProgram, "toolStripMenuItem_UnlockArgeeProgram");
            this.toolStripMenuItem_UnlockArgeeProgram.Click += new System.EventHandler(this.toolStripMenuItem_UnlockArgeeProgram_Click);
            // 
            // enableARGEEProgramToolStripMenuItem
            // 
            this.enableARGEEProgramToolStripMenuItem.Name = "enableARGEEProgramToolStripMenuItem";
            resources.ApplyResources(this.enableARGEEProgramToolStripMenuItem, "enableARGEEProgramToolStripMenuItem");
            this.enableARGEEProgramToolStripMenuItem.Click += new System.EventHandler(this.EnableARGEEProgramToolStripMenuItem_Click);
            // 
            // readLoginStatusToolStripMenuItem_ReadLoginStatus
            // 
            this.readLoginStatusToolStripMenuItem_ReadLoginStatus.Name = "readLoginStatusToolStripMenuItem_ReadLoginStatus";
            resources.ApplyResources(this.readLoginStatusToolStripMenuItem_ReadLoginStatus, "readLoginStatusToolStripMenuItem_ReadLoginStatus");
            this.readLoginStatusToolStripMenuItem_ReadLoginStatus.Click += new System.EventHandler(this.readLoginStatusToolStripMenuItem_ReadLoginStatus_Click);
            // 
            // loginToolStripMenuItem_Login
            // 
            this.loginToolStripMenuItem_Login.Name = "loginToolStripMenuItem_Login";
            resources.ApplyResources(this.loginToolStripMenuItem_Login, "loginToolStripMenuItem_Login");
            this.loginToolStripMenuItem_Login.Click += new System.EventHandler(this.loginToolStripMenuItem_Login_Click);
            // 
            // logoutToolStripMenuItem_Logout
            // 
            this.logoutToolStripMenuItem_Logout.Name = "logoutToolStripMenuItem_Logout";
            resources.ApplyResources(this.logoutToolStripMenuItem_Logout, "logoutToolStripMenuItem_Logout");
            this.logoutToolStripMenuItem_Logout.Click += new System.EventHandler(this.logoutToolStripMenuItem_Logout_Click);
            // 
            // toolStripDropDownButton_Beep
            // 
            this.toolStripDropDownButton_Beep.AutoToolTip = false;
            this.toolStripDropDownButton_Beep.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_EnableMaster,
            this.toolStripMenuItem_DisableMaster,
            this.toolStripMenuItem_Discovery,
            this.toolStripMenuItem_EraseScanlist,
            this.toolStripMenuItem_NetworkWink});
            this.toolStripDropDownButton_Beep.Image = global::Brarivik.ServiceTool.Properties.Resources.Beep;
            resources.ApplyResources(this.toolStripDropDownButton_Beep, "toolStripDropDownButton_Beep");
            this.toolStripDropDownButton_Beep.Name = "toolStripDropDownButton_Beep";
            this.toolStripDropDownButton_Beep.Tag = "OnlyShowInExpertMode";
            // 
            // toolStripMenuItem_EnableMaster
            // 
            this.toolStripMenuItem_EnableMaster.Name = "toolStripMenuItem_EnableMaster";
            resources.ApplyResources(this.toolStripMenuItem_EnableMaster, "toolStripMenuItem_EnableMaster");
            this.toolStripMenuItem_EnableMaster.Click += new System.EventHandler(this.toolStripMenuItem_EnableMaster_Click);
            // 
            // toolStripMenuItem_DisableMaster
            // 
            this.toolStripMenuItem_DisableMaster.Name = "toolStripMenuItem_DisableMaster";
            resources.ApplyResources(this.toolStripMenuItem_DisableMaster, "toolStripMenuItem_DisableMaster");
            this.toolStripMenuItem_DisableMaster.Click += new System.EventHandler(this.toolStripMenuItem_DisableMaster_Click);
            // 
            // toolStripMenuItem_Discovery
            // 
            this.toolStripMenuItem_Discovery.Image = global::Brarivik.ServiceTool.Properties.Resources.AutoScanInactive;
            this.toolStripMenuItem_Discovery.Name = "toolStripMenuItem_Discovery";
            resources.ApplyResources(this.toolStripMenuItem_Discovery, "toolStripMenuItem_Discovery");
            this.toolStripMenuItem_Discovery.Click += new System.EventHandler(this.toolStripMenuItem_Discovery_Click);
            // 
            // toolStripMenuItem_EraseScanlist
            // 
            this.toolStripMenuItem_EraseScanlist.Image = global::Brarivik.ServiceTool.Properties.Resources.DeleteArgeeProgram;
            this.toolStripMenuItem_EraseScanlist.Name = "toolStripMenuItem_EraseScanlist";
            resources.ApplyResources(this.toolStripMenuItem_EraseScanlist, "toolStripMenuItem_EraseScanlist");
            this.toolStripMenuItem_EraseScanlist.Click += new System.EventHandler(this.toolStripMenuItem_EraseScanlist_Click);
            // 
            // toolStripMenuItem_NetworkWink
            // 
            this.toolStripMenuItem_NetworkWink.Image = global::Brarivik.ServiceTool.Properties.Resources.WinkOff_16;
            resources.ApplyResources(this.toolStripMenuItem_NetworkWink, "toolStripMenuItem_NetworkWink");
            this.toolStripMenuItem_NetworkWink.Name = "toolStripMenuItem_NetworkWink";
            this.toolStripMenuItem_NetworkWink.Click += new System.EventHandler(this.toolStripMenuItem_NetworkWink_Click);
            // 
            // toolStripDropDownButton_Features
            // 
            this.toolStripDropDownButton_Features.AutoToolTip = false;
            this.toolStripDropDownButton_Features.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripComboBox_IbtpOnOff,
            this.toolStripComboBox_MtxpOnOff,
            this.toolStripComboBox_DcpOnOff,
            this.toolStripComboBox_ArgeeOnOff,
            this.toolStripComboBox_BeepOnOff,
            this.toolStripComboBox_CheckFunctionAvailabilityOnOff,
            this.toolStripMenuItem_DhcpServerListImport,
            this.ListToolStripMenuItem_LogInteralDeviceList,
            this.ToolStripMenuItem_ShowActiveProtocols,
            this.toolStripSeparator5,
            this.toolStripMenuItem_IbtpTestForm});
            this.toolStripDropDownButton_Features.Image = global::Brarivik.ServiceTool.Properties.Resources.Settings;
            resources.ApplyResources(this.toolStripDropDownButton_Features, "toolStripDropDownButton_Features");
            this.toolStripDropDownButton_Features.Name = "toolStripDropDownButton_Features";
            this.toolStripDropDownButton_Features.Tag = "";
            this.toolStripDropDownButton_Features.Click += new System.EventHandler(this.toolStripDropDownButton_Features_Click);
            // 
            // toolStripComboBox_IbtpOnOff
            // 
            this.toolStripComboBox_IbtpOnOff.Items.AddRange(new object[] {
            resources.GetString("toolStripComboBox_IbtpOnOff.Items"),
            resources.GetString("toolStripComboBox_IbtpOnOff.Items1")});
            this.toolStripComboBox_IbtpOnOff.Name = "toolStripComboBox_IbtpOnOff";
            resources.ApplyResources(this.toolStripComboBox_IbtpOnOff, "toolStripComboBox_IbtpOnOff");
            this.toolStripComboBox_IbtpOnOff.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBox_IbtpOnOff_SelectedIndexChanged);
            // 
            // toolStripComboBox_MtxpOnOff
            // 
            this.toolStripComboBox_MtxpOnOff.Items.AddRange(new object[] {
            resources.GetString("toolStripComboBox_MtxpOnOff.Items"),
            resources.GetString("toolStripComboBox_MtxpOnOff.Items1")});
            this.toolStripComboBox_MtxpOnOff.Name = "toolStripComboBox_MtxpOnOff";
            resources.ApplyResources(this.toolStripComboBox_MtxpOnOff, "toolStripComboBox_MtxpOnOff");
            this.toolStripComboBox_MtxpOnOff.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBox_MtxpOnOff_SelectedIndexChanged);
            // 
            // toolStripComboBox_DcpOnOff
            // 
            this.toolStripComboBox_DcpOnOff.Items.AddRange(new object[] {
            resources.GetString("toolStripComboBox_DcpOnOff.Items"),
            resources.GetString("toolStripComboBox_DcpOnOff.Items1")});
            this.toolStripComboBox_DcpOnOff.Name = "toolStripComboBox_DcpOnOff";
            resources.ApplyResources(this.toolStripComboBox_DcpOnOff, "toolStripComboBox_DcpOnOff");
            this.toolStripComboBox_DcpOnOff.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBox_DcpOnOff_SelectedIndexChanged);
            // 
            // toolStripComboBox_ArgeeOnOff
            // 
            this.toolStripComboBox_ArgeeOnOff.Items.AddRange(new object[] {
            resources.GetString("toolStripComboBox_ArgeeOnOff.Items"),
            resources.GetString("toolStripComboBox_ArgeeOnOff.Items1")});
            this.toolStripComboBox_ArgeeOnOff.Name = "toolStripComboBox_ArgeeOnOff";
            resources.ApplyResources(this.toolStripComboBox_ArgeeOnOff, "toolStripComboBox_ArgeeOnOff");
            this.toolStripComboBox_ArgeeOnOff.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBox_ArgeeOnOff_SelectedIndexChanged);
            // 
            // toolStripComboBox_BeepOnOff
            // 
            this.toolStripComboBox_BeepOnOff.Items.AddRange(new object[] {
            resources.GetString("toolStripComboBox_BeepOnOff.Items"),
            resources.GetString("toolStripComboBox_BeepOnOff.Items1")});
            this.toolStripComboBox_BeepOnOff.Name = "toolStripComboBox_BeepOnOff";
            resources.ApplyResources(this.toolStripComboBox_BeepOnOff, "toolStripComboBox_BeepOnOff");
            this.toolStripComboBox_BeepOnOff.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBox_BeepOnOff_SelectedIndexChanged);
            // 
            // toolStripComboBox_CheckFunctionAvailabilityOnOff
            // 
            this.toolStripComboBox_CheckFunctionAvailabilityOnOff.Items.AddRange(new object[] {
            resources.GetString("toolStripComboBox_CheckFunctionAvailabilityOnOff.Items"),
            resources.GetString("toolStripComboBox_CheckFunctionAvailabilityOnOff.Items1")});
            this.toolStripComboBox_CheckFunctionAvailabilityOnOff.Name = "toolStripComboBox_CheckFunctionAvailabilityOnOff";
            resources.ApplyResources(this.toolStripComboBox_CheckFunctionAvailabilityOnOff, "toolStripComboBox_CheckFunctionAvailabilityOnOff");
            this.toolStripComboBox_CheckFunctionAvailabilityOnOff.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBox_CheckFunctionAvailabilityOnOff_SelectedIndexChanged);
            // 
            // toolStripMenuItem_DhcpServerListImport
            // 
            this.toolStripMenuItem_DhcpServerListImport.Name = "toolStripMenuItem_DhcpServerListImport";
            resources.ApplyResources(this.toolStripMenuItem_DhcpServerListImport, "toolStripMenuItem_DhcpServerListImport");
            this.toolStripMenuItem_DhcpServerListImport.Click += new System.EventHandler(this.toolStripMenuItem_DhcpServerListImport_Click);
            // 
            // ListToolStripMenuItem_LogInteralDeviceList
            // 
            this.ListToolStripMenuItem_LogInteralDeviceList.Name = "ListToolStripMenuItem_LogInteralDeviceList";
            resources.ApplyResources(this.ListToolStripMenuItem_LogInteralDeviceList, "ListToolStripMenuItem_LogInteralDeviceList");
            this.ListToolStripMenuItem_LogInteralDeviceList.Click += new System.EventHandler(this.ListToolStripMenuItem_LogInteralDeviceList_Click);
            // 
            // ToolStripMenuItem_ShowActiveProtocols
            // 
            this.ToolStripMenuItem_ShowActiveProtocols.Name = "ToolStripMenuItem_ShowActiveProtocols";
            resources.ApplyResources(this.ToolStripMenuItem_ShowActiveProtocols, "ToolStripMenuItem_ShowActiveProtocols");
            this.ToolStripMenuItem_ShowActiveProtocols.Click += new System.EventHandler(this.ToolStripMenuItem_ShowActiveProtocols_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripMenuItem_IbtpTestForm
            // 
            this.toolStripMenuItem_IbtpTestForm.Name = "toolStripMenuItem_IbtpTestForm";
            resources.ApplyResources(this.toolStripMenuItem_IbtpTestForm, "toolStripMenuItem_IbtpTestForm");
            this.toolStripMenuItem_IbtpTestForm.Click += new System.EventHandler(this.toolStripMenuItem_IbtpTestForm_Click);
            // 
            // toolStripSeparator_BeforeExit
            // 
            this.toolStripSeparator_BeforeExit.Name = "toolStripSeparator_BeforeExit";
            resources.ApplyResources(this.toolStripSeparator_BeforeExit, "toolStripSeparator_BeforeExit");
            // 
            // ButtonExit
            // 
            this.ButtonExit.AutoToolTip = false;
            this.ButtonExit.BackColor = System.Drawing.SystemColors.Control;
            this.ButtonExit.Image = global::Brarivik.ServiceTool.Properties.Resources.CloseProgram2;
            resources.ApplyResources(this.ButtonExit, "ButtonExit");
            this.ButtonExit.Name = "ButtonExit";
            this.ButtonExit.Click += new System.EventHandler(this.ButtonExit_Click);
            // 
            // toolStripMenuItem_Columns
            // 
            this.toolStripMenuItem_Columns.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripMenuItem_Columns.Image = global::Brarivik.ServiceTool.Properties.Resources.Settings;
            resources.ApplyResources(this.toolStripMenuItem_Columns, "toolStripMenuItem_Columns");
            this.toolStripMenuItem_Columns.Name = "toolStripMenuItem_Columns";
            // 
            // TimerWink
            // 
            this.TimerWink.Interval = 250;
            this.TimerWink.Tick += new System.EventHandler(this.TimerWink_Tick);
            // 
            // Label_TestInfos
            // 
            resources.ApplyResources(this.Label_TestInfos, "Label_TestInfos");
            this.Label_TestInfos.Name = "Label_TestInfos";
            // 
            // TimerScan
            // 
            this.TimerScan.Interval = 40;
            this.TimerScan.Tick += new System.EventHandler(this.TimerScan_Tick);
            // 
            // ToolStripProgressBar_Scan
            // 
            this.ToolStripProgressBar_Scan.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.ToolStripProgressBar_Scan.Name = "ToolStripProgressBar_Scan";
            this.ToolStripProgressBar_Scan.Padding = new System.Windows.Forms.Padding(40, 0, 0, 0);
            resources.ApplyResources(this.ToolStripProgressBar_Scan, "ToolStripProgressBar_Scan");
            this.ToolStripProgressBar_Scan.Step = 1;
            this.ToolStripProgressBar_Scan.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // ToolStripStatusLabel_Status
            // 
            resources.ApplyResources(this.ToolStripStatusLabel_Status, "ToolStripStatusLabel_Status");
            this.ToolStripStatusLabel_Status.Name = "ToolStripStatusLabel_Status";
            // 
            // StatusBar
            // 
            this.StatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripStatusLabel_Status,
            this.ToolStripProgressBar_Scan});
            resources.ApplyResources(this.StatusBar, "StatusBar");
            this.StatusBar.Name = "StatusBar";
            // 
            // tableLayoutPanel_All
            // 
            resources.ApplyResources(this.tableLayoutPanel_All, "tableLayoutPanel_All");
            this.tableLayoutPanel_All.Controls.Add(this.tableLayoutPanel_Header, 0, 0);
            this.tableLayoutPanel_All.Controls.Add(this.toolStripMenu, 0, 1);
            this.tableLayoutPanel_All.Controls.Add(this._listView, 0, 2);
            this.tableLayoutPanel_All.Name = "tableLayoutPanel_All";
            // 
            // tableLayoutPanel_Header
            // 
            resources.ApplyResources(this.tableLayoutPanel_Header, "tableLayoutPanel_Header");
            this.tableLayoutPanel_Header.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(28)))), ((int)(((byte)(36)))));
            this.tableLayoutPanel_Header.Controls.Add(this.pictureBox_HeaderLeft, 0, 0);
            this.tableLayoutPanel_Header.Controls.Add(this.pictureBox_HeaderRight, 2, 0);
            this.tableLayoutPanel_Header.Name = "tableLayoutPanel_Header";
            // 
            // pictureBox_HeaderLeft
            // 
            resources.ApplyResources(this.pictureBox_HeaderLeft, "pictureBox_HeaderLeft");
            this.pictureBox_HeaderLeft.Image = global::Brarivik.ServiceTool.Properties.Resources.Zenleto_Box_Logo_RGB_RED_50;
            this.pictureBox_HeaderLeft.Name = "pictureBox_HeaderLeft";
            this.pictureBox_HeaderLeft.TabStop = false;
            // 
            // pictureBox_HeaderRight
            // 
            resources.ApplyResources(this.pictureBox_HeaderRight, "pictureBox_HeaderRight");
            this.pictureBox_HeaderRight.Name = "pictureBox_HeaderRight";
            this.pictureBox_HeaderRight.TabStop = false;
            // 
            // openFileDialog_DhcpServerListImport
            // 
            this.openFileDialog_DhcpServerListImport.FileName = "openFileDialog1";
            this.openFileDialog_DhcpServerListImport.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog_DhcpServerListImport_FileOk);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanel_All);
            this.Controls.Add(this.Label_TestInfos);
            this.Controls.Add(this.StatusBar);
            this.KeyPreview = true;
            this.Name = "ServiceToolUi";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IpAddressToolUI_FormClosing);
            this.Load += new System.EventHandler(this.IpAddressToolUI_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IpAddressToolUI_KeyDown);
            this.Resize += new System.EventHandler(this.IpAddressToolUI_Resize);
            this.toolStripMenu.ResumeLayout(false);
            this.toolStripMenu.PerformLayout();
            this.StatusBar.ResumeLayout(false);
            this.StatusBar.PerformLayout();
            this.tableLayoutPanel_All.ResumeLayout(false);
            this.tableLayoutPanel_All.PerformLayout();
            this.tableLayoutPanel_Header.ResumeLayout(false);
            this.tableLayoutPanel_Header.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_HeaderLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_HeaderRight)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
