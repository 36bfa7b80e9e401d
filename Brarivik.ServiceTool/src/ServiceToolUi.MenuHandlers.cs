/*
 * Menu, toolbar, timer and dialog handlers of the main service tool window, kept in one part of
 * the partial form class. Most click handlers pass straight to methods elsewhere in the class.
 * Batch device operations such as ARGEE program state, write protection, master mode and network
 * discovery are started as thread-pool tasks, so the UI thread keeps running while they work.
 * ShowMessageBoxWithYesNoQuestion lets those tasks ask the user by invoking itself back onto the
 * UI thread. Toggle settings flip a field, persist it through Properties.Settings and refresh the
 * buttons with CheckButtons. InitializeLanguage and StartFirmwareDownload both switch thread
 * cultures before building localized text or windows.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brarivik.Common.FirmwareDownload.Model;
using Brarivik.FirmwareDownload.Model;
using Brarivik.FirmwareDownload.View;

namespace Brarivik.ServiceTool
{
public partial class ServiceToolUi : Form
{
#region Main Form
/// <summary>
/// Starts enabling the ARGEE program on the selected devices without blocking the UI.
/// </summary>
private void EnableARGEEProgramToolStripMenuItem_Click(object sender, EventArgs e)
{
// The task gets the result of CopyMacAddressList, taken on the UI thread at click time. It does
// not read _macListOfSelectedDevices itself when it later runs.
var copiedMacListOfSelectedDevices = CopyMacAddressList(this._macListOfSelectedDevices);

// Runs on the default thread-pool scheduler with no cancellation token. PreferFairness asks the
// scheduler to run tasks queued earlier first. The task is not awaited, so the handler returns at
// once.
Task.Factory.StartNew(() => this.SetArgeeProgramState(true, copiedMacListOfSelectedDevices, false), CancellationToken.None, TaskCreationOptions.PreferFairness, TaskScheduler.Default);
}

private void readLoginStatusToolStripMenuItem_ReadLoginStatus_Click(object sender, EventArgs e)
{
ReadLoginStatus();
}

private void loginToolStripMenuItem_Login_Click(object sender, EventArgs e)
{
LogIntoDevice();
}

/// <summary>
/// Switches on the protected Control.DoubleBuffered property of any control by reflection, since
/// that property cannot be set from outside the control's class.
/// </summary>
public static void SetDoubleBuffered(System.Windows.Forms.Control c)
{
// In a Terminal Services or Remote Desktop session the control is left unchanged.
if (System.Windows.Forms.SystemInformation.TerminalServerSession)
return;

var aProp =
typeof(Control).GetProperty(
"DoubleBuffered",
BindingFlags.NonPublic | BindingFlags.Instance);

// If the reflection lookup finds no such property, the null-conditional call does nothing.
aProp?.SetValue(c, true, null);
}
private void ToolStripMenuItem_SetClock_Click(object sender, EventArgs e)
{
SetClocks();
}
private void toolStripMenuItem_DhcpServerListImport_Click(object sender, EventArgs e)
{
// Only the file name of the last import is pre-filled, without its directory. It is empty if no
// import has been made.
this.openFileDialog_DhcpServerListImport.FileName = Path.GetFileName(this._dhcpServerListImportLastFilename)?.Trim();
// The dialog result is not used here. The import runs from the FileOk handler, which the dialog
// raises only when the user confirms a file.
this.openFileDialog_DhcpServerListImport.ShowDialog();
}
private void openFileDialog_DhcpServerListImport_FileOk(object sender, CancelEventArgs e)
{
// FileOk is raised before the dialog closes. e.Cancel is never set, so the dialog closes whatever
// the import does.
ImportDhcpServerList(this.openFileDialog_DhcpServerListImport.FileName);
}
/// <summary>
/// Returns whether a guarded action may go ahead. Only an exactly empty warning skips the prompt
/// and returns true. Any other text shows a Yes/No warning whose default button is No, so pressing
/// Enter declines.
/// </summary>
private bool CheckAndShowWarningMessageBox(string warningMessage)
{
var executeTask = false;
if (warningMessage == "")
{
executeTask = true;
}
else
{
if (System.Windows.Forms.MessageBox.Show(this, warningMessage, this._messageBoxTitle,
MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
{
executeTask = true;
}
}

return executeTask;
}
private void toolStripMenuItem_RfidHfReaderSetup_Click(object sender, EventArgs e)
{
StartRfidHfReaderSetup();
}
private void logoutToolStripMenuItem_Logout_Click(object sender, EventArgs e)
{
LogoutOfDevice();
}
private void ListToolStripMenuItem_LogInteralDeviceList_Click(object sender, EventArgs e)
{
LogInternalDeviceList();
}
private void ToolStripMenuItem_ShowActiveProtocols_Click(object sender, EventArgs e)
{
ShowActiveProtocols();
}
private void toolStripMenuItem_AutoScan_Click(object sender, EventArgs e)
{
ChangeAutoScanSetting();
}
/// <summary>
/// Flips the auto-scan flag, writes it to the user settings and saves them at once, then refreshes
/// the buttons so the menu reflects the new value.
/// </summary>
private void ChangeAutoScanSetting()
{
this._autoScanAfterStartup = !this._autoScanAfterStartup;
Brarivik.ServiceTool.Properties.Settings.Default.AutoScanAfterStartup = this._autoScanAfterStartup;
Brarivik.ServiceTool.Properties.Settings.Default.Save();
CheckButtons();
}
private void ButtonEdit_Click(object sender, EventArgs e)
{
ShowEditForm();
}
private void ButtonWink_Click(object sender, EventArgs e)
{
ButtonWinkClick();;
}
/// <summary>
/// The button's Checked state decides the outcome. A successful SendWink turns the on icon and the
/// repeat timer on. A failed send, or an unchecked button, turns both off.
/// </summary>
public void ButtonWinkClick()
{
if (ButtonWink.Checked)
{
if (SendWink())
{
SetWinkIcon(true);
TimerWink.Enabled = true;
}
else
{
SetWinkIcon(false);
TimerWink.Enabled = false;
}
}
else
{
SetWinkIcon(false);
TimerWink.Enabled = false;
}
}

private void SetWinkIcon(bool showIconForOn)
{
ButtonWink.Image = showIconForOn
? Brarivik.ServiceTool.Properties.Resources.WinkOnZenleto
: Brarivik.ServiceTool.Properties.Resources.WinkOff3;
}

private void TimerWink_Tick(object sender, EventArgs e)
{
TimerWinkTick();
}
/// <summary>
/// Each tick shows the on icon and counts up. The wink is re-sent only on every sixth tick: a
/// counter at 5 becomes 6, is reset to 0, and SendWink runs. If that send fails, the timer stops
/// and the off icon returns.
/// </summary>
public void TimerWinkTick()
{
SetWinkIcon(true);
this._timerWinkTick++;
if (this._timerWinkTick >= 6)
{
this._timerWinkTick = 0;
if (!SendWink())
{
TimerWink.Stop();
SetWinkIcon(false);
}
}
}

private void ButtonExit_Click(object sender, EventArgs e)
{
ButExitClick();
}
/// <summary>
/// Close raises FormClosing, so leaving through this button also runs DoClose.
/// </summary>
public void ButExitClick()
{
Close();
}
/// <summary>
/// Every way of closing the window, including the Exit button, reaches DoClose through this event.
/// </summary>
private void IpAddressToolUI_FormClosing(object sender, FormClosingEventArgs e)
{
DoClose();
}

private static void SaveSettings()
{
Brarivik.ServiceTool.Properties.Settings.Default.Save();
}

private void ButtonCopyAll_Click(object sender, EventArgs e)
{
ButCopyAllClick();
}
/// <summary>
/// The clipboard is cleared and replaced only when there is text to copy. An empty or null result
/// leaves the current clipboard contents in place.
/// </summary>
public void ButCopyAllClick()
{
var allRows = GetAllRowsForClipboard();

if (!string.IsNullOrEmpty(allRows))
{
System.Windows.Forms.Clipboard.Clear();
System.Windows.Forms.Clipboard.SetText(allRows);
}
}

public void CopySelectedRows()
{
var selectedRows = GetSelectedRowForClipboard();

if (!string.IsNullOrEmpty(selectedRows))
{
System.Windows.Forms.Clipboard.Clear();
System.Windows.Forms.Clipboard.SetText(selectedRows);
}
}

private void ButtonCopyIP_Click(object sender, EventArgs e)
{
ButCopyIpClick();
}
/// <summary>
/// Tests Length rather than null, so GetIpsForClipboard must return a string, possibly empty.
/// </summary>
public void ButCopyIpClick()
{
var clpIps = GetIpsForClipboard();

if (clpIps.Length > 0)
{
System.Windows.Forms.Clipboard.Clear();
System.Windows.Forms.Clipboard.SetText(clpIps);
}
}

private void ButtonCopyMAC_Click(object sender, EventArgs e)
{
ButCopyMacClick();
}
/// <summary>
/// The clipboard is cleared before the MAC text is fetched. An empty result therefore leaves the
/// clipboard empty here, unlike the copy-all and copy-IP paths.
/// </summary>
public void ButCopyMacClick()
{
System.Windows.Forms.Clipboard.Clear();

var clpMacs = GetMacAddressesForClipboard();

if (!string.IsNullOrEmpty(clpMacs))
{
System.Windows.Forms.Clipboard.Clear();
System.Windows.Forms.Clipboard.SetText(clpMacs);
}
}

/// <summary>
/// Switches the whole UI to a new language and remembers it. The language is stored on _ipatHelpers
/// and saved to the settings. The window title, status bar, buttons, menus, tooltips and list
/// columns are then relabelled.
/// </summary>
public void InitializeLanguage(CultureInfo cultureInfo)
{
// Must come first: the Strings lookups below resolve against the current thread's UI culture, so
// setting it later would relabel in the old language.
Thread.CurrentThread.CurrentUICulture = cultureInfo;
this._ipatHelpers.LanguageId = cultureInfo.Name;
Brarivik.ServiceTool.Properties.Settings.Default.LanguageId = cultureInfo.Name;
Brarivik.ServiceTool.Properties.Settings.Default.Save();

// Form
SetWindowTitle();

// Status bar
UpdateStatusLabel();

// Buttons
this.ButtonLanguage.Text = Strings.IdLanguage;
this.ButtonLanguage.ToolTipText = Strings.IdButtonLanguagesToolTip;
this.ButtonEdit.Text = Strings.IdChange + " (F2)";
this.ButtonEdit.ToolTipText = Strings.IdButtonEditToolTip;
this.ButtonWink.Text = Strings.IdWink + " (F3)";
this.ButtonWink.ToolTipText = Strings.IdButtonWinkToolTip;
this.ButtonSearch.Text = Strings.IdSearch + " (F5)";
this.ButtonSearch.ToolTipText = Strings.IdF5StartScanForDevicesRNshiftF5ClearDeviceList;

//Dropdown menu
ToolStripMenuItem_PowerReset.Text = Strings.IdReboot;
ToolStripMenuItem_LegacyFactoryReset.Text = Strings.IdLegacyReset;
ToolStripMenuItem_NetworkReset.Text = Strings.IdNetworkReset;
ToolStripMenuItem_CompleteFactoryReset.Text = Strings.IdCompleteFactoryReset;
ToolStripMenuItem_CombinedFactoryReset.Text = Strings.IdFactoryReset;
ToolStripMenuItem_SetClock.Text = Strings.IdSetClock;
toolStripMenuItem_RfidHfReaderSetup.Text = Strings.IdSetHfRfidReaderBusAddress;
toolStripMenuItem_AutoScan.Text = Strings.IdAutoSearchAtStartup;
toolStripMenuItem_AutoScan.ToolTipText = Strings.IdWillAutomaticallySearchForDevicesAtStartup;
checkWinPcapOnStartToolStripMenuItem.Text = Strings.IdCheckWinpcapAtStartup;
checkWinPcapOnStartToolStripMenuItem.ToolTipText = Strings.IdCheckWinpcapAtStartupToolTip;
toolStripButton_PortConfiguration.Text = Strings.IdConfiguration + " (F7)";
toolStripButton_PortConfiguration.ToolTipText = Strings.IdEipToolTip;

this.ButtonCopyMenu.Text = Strings.IdClipboard;
this.ButtonCopyMenu.ToolTipText = Strings.IdClipboardToolTip;
this.ButtonCopyAll.Text = Strings.IdCopyAll;
this.ButtonCopyIP.Text = string.Format(Strings.IdCopyIP, Strings.IdIpAddress);
this.ButtonCopyMAC.Text = string.Format(Strings.IdCopyMAC, Strings.IdMacAddress);
this.ButtonCopyAll.Text = Strings.IdCopyAll;

this.ButtonExit.Text = Strings.IdClose;
this.ButtonExit.ToolTipText = Strings.IdCloseToolTip;

// DHCP Server
UpdateDhcpButton();

//Dropdown menu
this.toolStripDropDownButton_Reset.Text = Strings.IdActions + " (F4)";
this.toolStripDropDownButton_Reset.ToolTipText = Strings.IdActionsToolTip;
this.toolStripDropDownButton_Argee.Text = Strings.IdProgram + " (F8)";
// Builds a multi-line tooltip listing the conditions that all selected devices must meet for ARGEE
// operations.
this.toolStripDropDownButton_Argee.ToolTipText = Strings.IdArgeeOperations + Environment.NewLine
+ Strings.IdRequirementsForAllSelectedDevices + ":" + Environment.NewLine
+ "-" + Strings.IdSameAndSupportedDeviceType + Environment.NewLine
+ "-" + Strings.IdInSameSubnetAsNetworkAdapter;
this.toolStripMenuItem_LoadArgeeProgram.Text = Strings.IdLoadProgram;
this.toolStripMenuItem_DisableArgeeProgram.Text = Strings.IdDisableProgram;
this.toolStripMenuItem_OverwriteArgeeProgram.Text = Strings.IdDeleteProgram;
this.toolStripMenuItem_LockArgeeProgram.Text = Strings.IdEnableWriteProtection;
this.toolStripMenuItem_UnlockArgeeProgram.Text = Strings.IdDisableWriteProtection;
this.toolStripMenuItem_EnableMaster.Text = Strings.IdEnableMaster;
this.toolStripMenuItem_DisableMaster.Text = Strings.IdDisableMaster;
this.toolStripMenuItem_Discovery.Text = Strings.IdDiscoveryNetwork;
this.toolStripMenuItem_EraseScanlist.Text = Strings.IdEraseNetwork;
this.toolStripMenuItem_NetworkWink.Text = Strings.IdNetworkWink;

// Tooltips
this.toolStripMenuItem_LoadArgeeProgram.ToolTipText = Strings.IdDownloadAnArgeeProgrammIntoAllSelectedDevices;
this.toolStripMenuItem_DisableArgeeProgram.ToolTipText = Strings.IdDisableArgeeProgramForAllSelectedDevices;
this.toolStripMenuItem_OverwriteArgeeProgram.ToolTipText = Strings.IdOverwriteArgeeProgramWithEmptyDataForAllSelectedDevices;
this.toolStripMenuItem_LockArgeeProgram.ToolTipText = Strings.IdSetWriteProtectionForAllSelectedDevices;
this.toolStripMenuItem_UnlockArgeeProgram.ToolTipText = Strings.IdRemoveWriteProtectionForAllSelectedDevices;
this.ButtonCopyAll.ToolTipText = Strings.IdCopyAllListedDeviceInformationToClipboard;
this.ButtonCopyIP.ToolTipText = Strings.IdCopyIpAddressesOfAllSelectedDevicesToClipboard;
this.ButtonCopyMAC.ToolTipText = Strings.IdCopyMacAddressesOfAllSelectedDevicesToClipboard;
ToolStripMenuItem_SetClock.ToolTipText = Strings.IdSetInternalClockOfTheDeviceToTheCurrentTime;
ToolStripMenuItem_PowerReset.ToolTipText =
Strings.IdRestartDeviceReboot + Environment.NewLine +
Strings.IdAllOtherDeviceParametersAndAPossiblyRunningProgramWillBePreserved;
ToolStripMenuItem_NetworkReset.ToolTipText =
Strings.IdResetNetworkConfigurationToFactoryDefaultValues + Environment.NewLine +
Strings.IdAllOtherDeviceParametersAndAPossiblyRunningProgramWillBePreserved;
ToolStripMenuItem_CombinedFactoryReset.ToolTipText = Strings.IdSetDeviceParametersAndNetworkConfigurationToFactoryDefaultValues;
toolStripMenuItem_Columns.Text = Strings.IdColumns;
toolStripMenuItem_Columns.ToolTipText = Strings.IdSwitchColumnsVisibility;

// These helpers relabel items whose text also depends on state, such as expert mode, or on
// dynamically built columns.
SetViewModeText();
UpdateArgeeColumnTexts();
UpdateBeepColumnTexts();
UpdateColumnsDropdownMenu();
UpdateListViewColumnsLanguage();
UpdateDropDownColumnsLanguage();
}

/// <summary>
/// Text and image both follow _expertMode, so this must be called again whenever that flag changes.
/// </summary>
private void SetViewModeText()
{
this.toolStripButton_ViewMode.ToolTipText = Strings.IdExpertModeMenuToolTip;
this.toolStripButton_ViewMode.Text = this._expertMode ? Strings.IdExpertViewOn : Strings.IdExpertViewOff;
this.toolStripButton_ViewMode.Image = this._expertMode
? Brarivik.ServiceTool.Properties.Resources.SwitchOnZenleto
: Brarivik.ServiceTool.Properties.Resources.SwitchOff;
}

private void SetWindowTitle()
{
// The version shown comes from Application.ProductVersion, the product version of the running
// application.
this.Text = Strings.IdApplicationName + " - " + Strings.IdApplicationVersion + " " + Application.ProductVersion;
}

/// <summary>
/// Reads the file version resource of the executing assembly from its file on disk, found through
/// Assembly.Location.
/// </summary>
private string GetFileVersion()
{
return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
}

private void Button_DHCP_Click(object sender, EventArgs e)
{
ButtonDhcpClick();
}
/// <summary>
/// Label and image name the action a click will perform: stop while the DHCP server is active,
/// start while it is not.
/// </summary>
private void UpdateDhcpButton()
{
this.Button_DHCP.ToolTipText = Strings.IdDhcpMenuToolTip;
if (this._isDhcpServerActive)
{
this.Button_DHCP.Text = Strings.IdStopDhcpMenu;
this.Button_DHCP.Image = Brarivik.ServiceTool.Properties.Resources.DHCPStop2Zenleto;
}
else
{
this.Button_DHCP.Text = Strings.IdStartDhcpMenu;
this.Button_DHCP.Image = Brarivik.ServiceTool.Properties.Resources.DHCPStart2;
}
}
private void TimerScan_Tick(object sender, EventArgs e)
{
TimerScanTick();
}
/// <summary>
/// Scanning ends only when both conditions hold: the minimum scan time has elapsed, and no device
/// has been found for more than 1500 ms.
/// </summary>
public void TimerScanTick()
{
// Stop scanning as done by time always after min scan time
if (this._scanStopwatch.ElapsedMilliseconds >= this._scanTime)
{
// Devices that keep answering extend the scan. With a 5000 ms scan time and a device found at 4800
// ms, the tick at 5000 ms sees only 200 ms of quiet and continues. The scan finishes on the first
// tick after 6300 ms.
if (DateTime.Now.Subtract(this._lastDeviceFoundDateTime).TotalMilliseconds > 1500)
{
log.Debug("Time since last found device = " + DateTime.Now.Subtract(this._lastDeviceFoundDateTime).TotalMilliseconds);
log.Debug("Scanning aborted after " + this._scanStopwatch.ElapsedMilliseconds);
this.ScanningFinished(true);
}
}


}
#endregion

#region FeatuersDropDown
private void toolStripDropDownButton_Features_Click(object sender, EventArgs e)
{
toolStripDropDownButton_Features.ShowDropDown();
}
/// <summary>
/// Shows each protocol flag in its combo box: index 0 means on, 1 means off. Setting SelectedIndex
/// raises the matching SelectedIndexChanged handler when the index changes, and that handler writes
/// the same value back.
/// </summary>
private void SetFeatureEnableState()
{
toolStripComboBox_IbtpOnOff.SelectedIndex = (this._ibtpScanEnabled) ? 0 : 1;
toolStripComboBox_MtxpOnOff.SelectedIndex = (this._mtxpScanEnabled) ? 0 : 1;
toolStripComboBox_DcpOnOff.SelectedIndex = (this._dcpScanEnabled) ? 0 : 1;
toolStripComboBox_ArgeeOnOff.SelectedIndex = (this._argeeScanEnabled) ? 0 : 1;
toolStripComboBox_BeepOnOff.SelectedIndex = (this._beepScanEnabled) ? 0 : 1;
toolStripComboBox_CheckFunctionAvailabilityOnOff.SelectedIndex = (this._checkFunctionAvailability) ? 0 : 1;
}

/// <summary>
/// Index 0 enables the scan and 1 disables it. Any other index, such as -1 with no selection,
/// leaves the flag unchanged.
/// </summary>
private void toolStripComboBox_IbtpOnOff_SelectedIndexChanged(object sender, EventArgs e)
{
if (toolStripComboBox_IbtpOnOff.SelectedIndex == 0)
this._ibtpScanEnabled = true;
else if (toolStripComboBox_IbtpOnOff.SelectedIndex == 1)
this._ibtpScanEnabled = false;
}

private void toolStripComboBox_MtxpOnOff_SelectedIndexChanged(object sender, EventArgs e)
{
if(toolStripComboBox_MtxpOnOff.SelectedIndex == 0)
this._mtxpScanEnabled = true;
else if (toolStripComboBox_MtxpOnOff.SelectedIndex == 1)
this._mtxpScanEnabled = false;
}

private void toolStripComboBox_DcpOnOff_SelectedIndexChanged(object sender, EventArgs e)
{
if (toolStripComboBox_DcpOnOff.SelectedIndex == 0)
this._dcpScanEnabled = true;
else if (toolStripComboBox_DcpOnOff.SelectedIndex == 1)
this._dcpScanEnabled = false;
}

private void toolStripComboBox_ArgeeOnOff_SelectedIndexChanged(object sender, EventArgs e)
{
if (toolStripComboBox_ArgeeOnOff.SelectedIndex == 0)
this._argeeScanEnabled = true;
else if (toolStripComboBox_ArgeeOnOff.SelectedIndex == 1)
this._argeeScanEnabled = false;
}

private void toolStripComboBox_BeepOnOff_SelectedIndexChanged(object sender, EventArgs e)
{
if (toolStripComboBox_BeepOnOff.SelectedIndex == 0)
this._beepScanEnabled = true;
else if (toolStripComboBox_BeepOnOff.SelectedIndex == 1)
this._beepScanEnabled = false;
}

/// <summary>
/// Of these combo box handlers, only this one refreshes the buttons, because function availability
/// affects which commands are enabled.
/// </summary>
private void toolStripComboBox_CheckFunctionAvailabilityOnOff_SelectedIndexChanged(object sender, EventArgs e)
{
if (toolStripComboBox_CheckFunctionAvailabilityOnOff.SelectedIndex == 0)
this._checkFunctionAvailability = true;
else if (toolStripComboBox_CheckFunctionAvailabilityOnOff.SelectedIndex == 1)
this._checkFunctionAvailability = false;

CheckButtons();
}

#endregion

#region ArgeeDropDown
private void toolStripDropDownButton_Argee_Click(object sender, EventArgs e)
{
toolStripDropDownButton_Argee.ShowDropDown();
}

/// <summary>
/// Sets write protection on all selected devices in a background task, so the UI stays responsive
/// during the batch.
/// </summary>
private void toolStripMenuItem_LockArgeeProgram_Click(object sender, EventArgs e)
{
Task.Factory.StartNew(() => this.BatchChangeArgeeLockState(true),
CancellationToken.None,
TaskCreationOptions.PreferFairness,
TaskScheduler.Default);
}

private void toolStripMenuItem_UnlockArgeeProgram_Click(object sender, EventArgs e)
{
Task.Factory.StartNew(() => this.BatchChangeArgeeLockState(false),
CancellationToken.None,
TaskCreationOptions.PreferFairness,
TaskScheduler.Default);
}
/// <summary>
/// Mode change and button refresh run one after the other on the same worker task, so the buttons
/// are refreshed only after SetBeepMasterMode returns.
/// </summary>
private void toolStripMenuItem_EnableMaster_Click(object sender, EventArgs e)
{
Task.Factory.StartNew(() =>
{
this.SetBeepMasterMode(true);
CheckButtons();
},
CancellationToken.None,
TaskCreationOptions.PreferFairness,
TaskScheduler.Default);
}
private void toolStripMenuItem_DisableMaster_Click(object sender, EventArgs e)
{
Task.Factory.StartNew(() =>
{
this.SetBeepMasterMode(false);
CheckButtons();
},
CancellationToken.None,
TaskCreationOptions.PreferFairness,
TaskScheduler.Default);
}
/// <summary>
/// Performs no device action. It only shows a notice that this option is unavailable.
/// </summary>
private void toolStripMenuItem_EraseScanlist_Click(object sender, EventArgs e)
{
System.Windows.Forms.MessageBox.Show(Strings.IdThisOptionIsCurrentlyNotAvailablePleaseUseTheDeviceSWebInterface);
}
private void toolStripMenuItem_Discovery_Click(object sender, EventArgs e)
{
Task.Factory.StartNew(this.DiscoveryBeepNetwork,
CancellationToken.None,
TaskCreationOptions.PreferFairness,
TaskScheduler.Default);
}

/// <summary>
/// The checkmark is toggled here in code and the icon swapped to match. SendBeepNetworkWink is then
/// called in both states, after the new checkmark is already set.
/// </summary>
private void toolStripMenuItem_NetworkWink_Click(object sender, EventArgs e)
{
toolStripMenuItem_NetworkWink.Checked = !toolStripMenuItem_NetworkWink.Checked;

if (toolStripMenuItem_NetworkWink.Checked)
toolStripMenuItem_NetworkWink.Image = Brarivik.ServiceTool.Properties.Resources.WinkOnZenleto_16;
else
toolStripMenuItem_NetworkWink.Image = Brarivik.ServiceTool.Properties.Resources.WinkOff_16;
SendBeepNetworkWink();
}
private DialogResult ShowMessageBoxWithYesNoQuestion(string questionText)
{
// Caution: this method can be also called from a non UI thread!
DialogResult result = DialogResult.No;
// On a worker thread, Invoke blocks the caller and runs this same method on the UI thread. The
// closure writes the answer into result, which is then returned to the worker.
if (InvokeRequired)
{
this.Invoke(new MethodInvoker(() =>
{
result = this.ShowMessageBoxWithYesNoQuestion(questionText);
}));
}
else
{
SetThreadCultureToCurrent();
result = System.Windows.Forms.MessageBox.Show(this, questionText, this._messageBoxTitle,
MessageBoxButtons.YesNo, MessageBoxIcon.Question);
}
return result;
}
#endregion

/// <summary>
/// Stores the setting as 1 or 0 rather than a bool, taken from the item's Checked value at the
/// moment the handler runs, and saves it straight away.
/// </summary>
private void checkWinPcapOnStartToolStripMenuItem_Click(object sender, EventArgs e)
{
Brarivik.ServiceTool.Properties.Settings.Default.CheckWinPcap = checkWinPcapOnStartToolStripMenuItem.Checked ? 1 : 0;
Brarivik.ServiceTool.Properties.Settings.Default.Save();
}
/// <summary>
/// An async void event handler, so the form keeps processing messages while the device list is
/// prepared.
/// </summary>
private async void toolStripButton_FirmwareDownload_Click(object sender, EventArgs e)
{
await StartFirmwareDownload();
}
/// <summary>
/// Builds one Device per selected MAC, taking its IP address and module type from the device
/// manager. It then opens the firmware download window modally over this form and refreshes the
/// buttons once that window closes.
/// </summary>
private async Task StartFirmwareDownload()
{
var devices = _macListOfSelectedDevices.Select(x => new Device()
{
IpAddress = _ipatDeviceManager.GetIpAddress(x),
ModuleType = _ipatDeviceManager.GetType(x)
}).ToList();
var culture = CultureInfo.GetCultureInfo(_ipatHelpers.LanguageId);
// The culture from the tool's language setting becomes the default for threads created later and
// is applied to the current thread. The firmware window and its work then use the same language as
// this form.
CultureInfo.DefaultThreadCurrentCulture = culture;
CultureInfo.DefaultThreadCurrentUICulture = culture;
System.Threading.Thread.CurrentThread.CurrentCulture = culture;
System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
var firmwareDownloadDialog = new FirmwareDownloadWindow();
var interopHelper = new System.Windows.Interop.WindowInteropHelper(firmwareDownloadDialog);
// Setting the WinForms handle as owner of the WPF window keeps it tied to this form, and lets
// CenterOwner place it over this window.
interopHelper.Owner = this.Handle;

firmwareDownloadDialog.ShowInTaskbar = false;
firmwareDownloadDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

// The extra gateway descriptions are optional. If no embedded resource name ends with
// gateways-atlas.json, the dialog keeps its own descriptions.
var resourceName = Assembly.GetExecutingAssembly().GetManifestResourceNames().FirstOrDefault(x => x.EndsWith("gateways-atlas.json"));

if (!string.IsNullOrEmpty(resourceName))
{
var gatewayDescription = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<GatewayDescription>>(GetContent(resourceName));
firmwareDownloadDialog.ExtendGatewayDescriptions(gatewayDescription);
}

// Devices are handed over before ShowDialog, which blocks until the user closes the window.
// CheckButtons therefore runs only afterwards.
await firmwareDownloadDialog.SetDevicesAsync(devices);
firmwareDownloadDialog.ShowDialog();

CheckButtons();
}

/// <summary>
/// Reads an embedded resource of this assembly as text. The name must be one the assembly actually
/// embeds; StartFirmwareDownload ensures this by taking it from GetManifestResourceNames.
/// </summary>
private static string GetContent(string resourceName)
{
using (Stream resFilestream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
{
using (StreamReader streamReader = new StreamReader(resFilestream))
{
return streamReader.ReadToEnd();
}
}
}
/// <summary>
/// When disposing and the designer component container exists, the DHCP server is disposed if one
/// was created, then the designer components. The base Form then releases its own resources.
/// </summary>
protected override void Dispose(bool disposing)
{
if (disposing && (components != null))
{
if (this._dhcpServer != null)
{
this._dhcpServer.Dispose();
}
components.Dispose();
}
base.Dispose(disposing);
}
}
}
