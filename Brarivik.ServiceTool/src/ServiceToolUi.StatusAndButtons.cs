/*
 * Builds the main window's toolbar, status bar and keyboard behaviour, and turns the current
 * selection and scan state into enabled or visible menu items. Load runs InitializeListView, then
 * SetLanguage, then CheckButtons, then a window-width pass, because each step reads what the one
 * before it set. Any handler that can be called from a worker thread (status label, error reports,
 * message boxes, CheckButtons) first re-invokes itself on the UI thread. It also sets that
 * thread's UI culture from _ipatHelpers.LanguageId before reading Strings. Column visibility and
 * the WinPcap prompt are stored in application settings and saved at once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;
using Microsoft.Win32;
using System.IO;
using System.Reflection;
using Brarivik.Protocols.Ibtp;
using Brarivik.Protocols.Ibtp.Enums;
using Brarivik.Protocols.Dcp;
using Brarivik.Protocols.Dcp.Entities;
using Brarivik.Protocols.Dcp.Enums;
using Brarivik.Common.Types;
using Brarivik.Protocols.Dhcp;
using Brarivik.Protocols.Dhcp.Entities;
using Brarivik.Protocols.Dhcp.Enums;
using Brarivik.Protocols.Dhcp.Tools;
using System.Security.Principal;
using Brarivik.Argee;

namespace Brarivik.ServiceTool
{
    public partial class ServiceToolUi : Form
    {
        private void FillLanguagesDropDown()
        {
            // Items are sorted by each culture's native name, and each keeps its
            // LanguageDefinition in Tag so that OnChangeLanguageButtonClick can read it back.
            ToolStripMenuItem[] menuItems = _languages.OrderBy(x => x.CultureInfo.NativeName).Select(x => new ToolStripMenuItem(x.CultureInfo.NativeName, x.Image, OnChangeLanguageButtonClick) { Tag = x }).ToArray();
            foreach (var item in menuItems)
            {
                // Upper-cases only the first character of the native name, because some native
                // names start in lower case.
                item.Text = item.Text.Substring(0, 1).ToUpper() + item.Text.Substring(1);
            }
            ButtonLanguage.DropDownItems.AddRange(menuItems);
        }
        private void OnChangeLanguageButtonClick(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            // Ignores clicks from senders that are not menu items, or whose Tag is not a
            // LanguageDefinition.
            if (menuItem != null)
            {
                var lang = menuItem.Tag as LanguageDefinition;
                if (lang != null)
                    SetLanguage(lang);
            }
        }
        private void SetLanguage(string id)
        {
            
            // An unknown id falls back to the first defined language, so a stale stored LanguageId
            // still gives a usable UI.
            SetLanguage(_languages.FirstOrDefault(x => x.Id == id) ?? _languages.FirstOrDefault());
            
        }

        private void SetLanguage(LanguageDefinition ld)
        {
            // Storing the id first matters: SetThreadCultureToCurrent looks the language up by
            // _ipatHelpers.LanguageId, so later marshalled calls pick up the new culture.
            _ipatHelpers.LanguageId = ld.Id;
            ButtonLanguage.Image = ld.Image;
            InitializeLanguage(ld.CultureInfo);
            // Translated texts change button widths, so the window width is recomputed in full
            // here and may also shrink.
            AdjustIpatWindowWidth(false);
        }

        private void IpAddressToolUI_Load(object sender, EventArgs e)
        {
           IpAddressToolUiLoad();
        }

        private void CheckWinPcapInstalled()
        {
            log.Debug("Beginning of CheckWinPcapInstalled()");
            // When WinPcap is present nothing else happens, and the CheckWinPcap setting is left
            // unchanged.
            if (_dcpCommunication.IsWinPcapInstalledCmd)
            {
                return;
            }

            if (Properties.Settings.Default.CheckWinPcap != 0)
            {
                if (MessageBox.Show(Strings.IdWinPcapRequired, Strings.IdWinpcapIsNotInstalled, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    FileInfo file = new FileInfo(Assembly.GetExecutingAssembly().Location);
                    DirectoryInfo dir = new DirectoryInfo(file.DirectoryName);
                    FileInfo[] installers = dir.GetFiles("WinPcap*.exe");
                    // An installer is started only when exactly one WinPcap*.exe sits beside the
                    // running assembly. With zero or several matches, nothing is launched.
                    if (installers.Length == 1)
                    {
                        // WaitForExit blocks the UI thread until the installer closes.
                        // Process.Start can return null, hence the null-conditional call.
                        Process.Start(installers.First().FullName)?.WaitForExit();
                    }
                }
                // A one-time prompt (-1) is turned off whether the user answered Yes or No, and
                // the menu check is cleared to match.
                if (Properties.Settings.Default.CheckWinPcap == -1)
                {
                    Properties.Settings.Default.CheckWinPcap = 0;
                    Properties.Settings.Default.Save();
                    checkWinPcapOnStartToolStripMenuItem.Checked = false;
                }
            }
        }

        // dynamically change column visibility
        private void UpdateColumnsDropdownMenu()
        {
            // Rebuilds one checkable item per list view column. An item's checked state comes from
            // whether that column's index is in the comma-separated HiddenColumns setting.
            toolStripMenuItem_Columns.DropDownItems.Clear();

            // Keeps the dropdown open while columns are toggled. This handler is attached on every
            // call of this method.
            toolStripMenuItem_Columns.DropDown.Closing += DropDown_Closing;

            List<string> hiddenColumns = Properties.Settings.Default.HiddenColumns.Split(',').ToList();

            // The index i is the position in _listView.Columns, the same key that
            // AddHiddenColumnSetting and RemoveHiddenColumnSetting store.
            int i = 0;
            foreach (var item in _listView.Columns.OfType<ColumnHeader>())
            {
                var menuItem = new ToolStripMenuItem(item.Text)
                {
                    Tag = item,
                    Checked = !hiddenColumns.Contains(i.ToString()),
                    CheckOnClick = true,
                };

                menuItem.Click += Item_Click;
                toolStripMenuItem_Columns.DropDownItems.Add(menuItem);

                i++;
            }
        }

        /// <summary>
        /// Shows or hides a column from its menu item. CheckOnClick has already flipped Checked, so
        /// Checked here is the new state.
        /// </summary>
        private void Item_Click(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem menuItem))
            {
                return;
            }

            if (!(menuItem.Tag is ColumnHeader header))
            {
                return;
            }

            // Finds the column index by header text. If two headers share a text, the first
            // match's index is used.
            var column = Array.FindIndex(_listView.Columns.OfType<ColumnHeader>().ToArray(),
                x => x.Text.Equals(header.Text));

            if (menuItem.Checked)
            {
                // Showing a column sizes it to its content and then adds 10 pixels, with a
                // 50-pixel minimum. For example, content 30 wide gives 40, which is raised to 50.
                _listView.AutoResizeColumn(column, ColumnHeaderAutoResizeStyle.ColumnContent);
                header.Width = Math.Max(50, header.Width + 10);
                RemoveHiddenColumnSetting(column);
            }
            else
            {
                AddHiddenColumnSetting(column);
                // A hidden column keeps its header but gets width 0. Its index is saved first, so
                // the setting survives a restart.
                header.Width = 0;
            }
        }

        private void AddHiddenColumnSetting(int column)
        {
            // Splitting an empty setting yields one empty entry. Adding column 3 then joins to
            // ",3", and the empty entry never matches any index.
            List<string> hiddencols = Properties.Settings.Default.HiddenColumns.Split(',').ToList();

            // if already in the list, do nothing
            if (hiddencols.Any(x => x.Equals(column.ToString())))
            {
                return;
            }

            hiddencols.Add(column.ToString());
            Properties.Settings.Default.HiddenColumns = string.Join(",", hiddencols);
            Properties.Settings.Default.Save();
        }

        private void RemoveHiddenColumnSetting(int column)
        {
            List<string> hiddencols = Properties.Settings.Default.HiddenColumns.Split(',').ToList();

            // if not in the list, do nothing
            if (!hiddencols.Any(x => x.Equals(column.ToString())))
            {
                return;
            }

            hiddencols.Remove(column.ToString());
            Properties.Settings.Default.HiddenColumns = string.Join(",", hiddencols);
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Cancels closing only when the reason is an item click. Clicking outside or pressing
        /// Escape still closes the dropdown.
        /// </summary>
        private void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
            {
                e.Cancel = true;
            }
        }

        public void IpAddressToolUiLoad()
        {
            // InitializeListView must run before SetLanguage, because SetLanguage ends in
            // AdjustIpatWindowWidth, which measures the list view columns.
            InitializeListView();
            SetLanguage(_ipatHelpers.LanguageId);

            CheckFirewallSettings();
            // SetFeatureEnableState runs before CheckButtons, which then derives every button
            // state.
            SetFeatureEnableState();
            //make sure the ListView has the InputFocus
            ActiveControl = _listView;

            // enabel/disable buttons
            CheckButtons();

            // set width of ipat window
            AdjustIpatWindowWidth();

            SetDoubleBuffered(_listView);

            _activePlcConnectionForm = new ActivePlcConnectionForm();

            // This flag is set last, after every step above has run.
            _mainFormInitialized = true;
        }

        private void StartAutoScan()
        {
            // Does nothing while a scan is running. _autoScanRunning is set before the scan starts
            // and is cleared again in ScanningFinished.
            if (_autoScanAfterStartup && _isScanning == false)
            {
                _autoScanRunning = true;
                SearchForDevices();
            }
        }

        /// <summary>
        /// Sets the bottom status text and colour. With autoSize false, the label gets a fixed
        /// width, 270 pixels unless one is given.
        /// </summary>
        private void SetTextOfToolStripStatusLabel(string text, Color colorOfText, bool autoSize = true, int width = 270)
        {
            if (InvokeRequired)
            {
                // Invoke is synchronous, so a worker thread waits until the UI thread has updated
                // the label.
                Invoke(new MethodInvoker(() =>
                {
                    SetTextOfToolStripStatusLabel(text, colorOfText, autoSize, width);
                }
                ));
                return;
            }
            SetThreadCultureToCurrent();

            ToolStripStatusLabel_Status.AutoSize = autoSize;
            if (!autoSize)
            {
                ToolStripStatusLabel_Status.Width = width;
            }
            ToolStripStatusLabel_Status.ForeColor = colorOfText;
            ToolStripStatusLabel_Status.Text = text;
            
        }

        private void UpdateStatusLabel()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateStatusLabel));
                return;
            }
            // While a network card warning is shown, the device count does not overwrite it.
            if (_winPcapWarningActive == false)
            {
                SetThreadCultureToCurrent();

                string labelText;
                if (_listView.Items.Count > 0)
                {
                    // Builds, for example, Strings.IdFound + " 3 " + Strings.IdDevices. A count of
                    // exactly 1 uses the singular IdDevice, and an empty list shows the search
                    // hint instead.
                    labelText = Strings.IdFound + " " + _listView.Items.Count + " ";
                    if (_listView.Items.Count == 1)
                    {
                        labelText += Strings.IdDevice;
                    }
                    else
                    {
                        labelText += Strings.IdDevices;
                    }
                }
                else
                {
                    labelText = Strings.IdPressSearchButtonToDetectDevices;
                }
                SetTextOfToolStripStatusLabel(labelText, Color.Black);
            }
        }

        private void SetThreadCultureToCurrent()
        {
            // Strings resources resolve against CurrentUICulture, so each thread that builds text
            // calls this first. If LanguageId matches no language, the thread's culture is left as
            // it is.
            LanguageDefinition currentLanguage = _languages.FirstOrDefault(x => x.Id == _ipatHelpers.LanguageId);

            if (currentLanguage != null)
            {
                Thread.CurrentThread.CurrentUICulture = currentLanguage.CultureInfo;
            }
        }

        /// <summary>
        /// Chooses the larger of the toolbar width and the list view column width. With growthOnly
        /// it only ever enlarges the window, so a finished scan does not shrink a window the user
        /// widened.
        /// </summary>
        private void AdjustIpatWindowWidth(bool growthOnly = false)
        {
            // The 40-pixel start value is added to the toolbar total on top of the item widths.
            int width = 40;
            foreach (ToolStripItem item in toolStripMenu.Items)
            {
                // adjust windows-width to enabled or visible items
                if (item.Enabled
                    || item.Visible
                    || ((string)item.Tag == "OnlyShowInExpertMode" && _expertMode == true))
                {
                    // An item counts if it is enabled or visible, or if it is tagged
                    // OnlyShowInExpertMode while expert mode is on.
                    width += item.Width;
                }
            }
            // For example, menu items of 600 give 640 and columns of 700 give 750, so 750 is used.
            // With growthOnly true and a current width of 800, the width stays 800.
            int localWidth = Math.Max(WidthOfAllListViewColumns(_listView) + 50, width);
            if (!growthOnly || localWidth > Width)
            {
                Width = localWidth;
            }
        }

        /// <summary>
        /// Receives DCP status reports, which may arrive off the UI thread. Errors go into one
        /// message box, and failures to open a network card set a persistent status bar warning.
        /// </summary>
        private void ReportDcpStatusCallback(List<DcpStatus> errorMessagesList)
        {

            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    ReportDcpStatusCallback(errorMessagesList);
                }
                ));
                return;
            }

            SetThreadCultureToCurrent();

            var faultyList = errorMessagesList.Where(x => x.Severity == StatusSeverity.Error).ToList();
            string errMess = string.Empty;
            foreach (DcpStatus status in faultyList)
            {
                // The status enum's name is the resource key. An id with no resource adds nothing,
                // because string concatenation treats null as empty.
                errMess += Strings.ResourceManager.GetString(status.DcpStatusId.ToString());
                if (!string.IsNullOrEmpty(status.MessageDetails))
                {
                    // A line break is added only after entries that carry details, so entries
                    // without details follow each other on the same line.
                    errMess = errMess + ", " + Strings.IdMessageDetails + ": " + status.MessageDetails + "\r\n";
                }
            }

            if (!string.IsNullOrEmpty(errMess))
            {
                ShowMessageBox(errMess);
            }

            // Selects network card failures by id, whatever their severity. Each one's
            // MessageDetails becomes a name in the list.
            List<string> invalidChannels = errorMessagesList.Where(x => x.DcpStatusId == DcpStatusId.IdOpeningNetworkCardFailed).Select(x => x.MessageDetails).ToList();
            if (invalidChannels.Any())
            {
                string statusLabelText = Strings.IdOpeningNetworkCardSFailed + " " + String.Join(", ", invalidChannels);
                // This flag makes UpdateStatusLabel leave the warning in place instead of showing
                // the device count.
                _winPcapWarningActive = true;
                SetTextOfToolStripStatusLabel(statusLabelText, Color.Black);
            }
        }

        public void ShowErrorMessages(object sender, List<string> strings)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    ShowErrorMessages(sender, strings);
                }
                ));
                return;
            }


            SetThreadCultureToCurrent();

            string errMess = "";
            foreach (string s in strings)
            {
                // Each message gets a trailing space and a newline. A list of only blank strings
                // trims to empty, and the else branch below handles it.
                errMess = errMess + s + " " + Environment.NewLine;
            }

            if (errMess.Trim() != "")
            {
                log.Error("Error message: " + errMess);
                ShowMessageBox(errMess);
            }
            else
            {
                log.Error("ShowErrorMessages called without having text in errorMessagesList");
            }
        }

        /// <summary>
        /// Reports per-device IBTP results. Each status maps to a localized text, and any value not
        /// listed maps to IdIbtpStatusUnknown.
        /// </summary>
        public void ShowErrorMessages(object sender, IbtpErrorArgs errorMessageEventArgs)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    ShowErrorMessages(sender, errorMessageEventArgs);
                }
                ));
                return;
            }

            SetThreadCultureToCurrent();

            string errMess = "";
            foreach (IbtpStatus status in errorMessageEventArgs.StatusList)
            {
                string statusMessage;
                switch (status.Status)
                {
                    case ExecutionStatus.Success:
                        statusMessage = Strings.IdIbtpStatusSuccess;
                        break;
                    case ExecutionStatus.Failure:
                        statusMessage = Strings.IdIbtpStatusFailure;
                        break;
                    case ExecutionStatus.DeclinedIpConfigurationChange:
                        statusMessage = Strings.IdIbtpStatusDeclinedIpConfigurationChange;
                        break;
                    case ExecutionStatus.DeclinedWinkCommand:
                        statusMessage = Strings.IdIbtpStatusDeclinedWinkCommand;
                        break;
                    default:
                        statusMessage = Strings.IdIbtpStatusUnknown;
                        break;
                }

                // Successes are left out of the message. When every device succeeded, the message
                // stays empty, and only the log line in the else branch is written.
                if (status.Status != ExecutionStatus.Success)
                {
                    // Each line starts with the device MAC, so users can tell which device
                    // declined or failed.
                    errMess += $"{status.Mac}: {statusMessage} {Environment.NewLine}";
                }
            }

            if (errMess.Trim() != "")
            {
                log.Error("Error message: " + errMess);
                ShowMessageBox(errMess);
            }
            else
            {
                log.Error("ShowErrorMessages called without having text in errorMessagesList");
            }
        }

        private void CheckButtons()
        {
            // During shutdown, calls from worker threads are dropped rather than marshalled to a
            // closing form. UI-thread calls still run.
            if (_ipatIsShuttingDown && InvokeRequired)
                return;
            if (!_ipatIsShuttingDown && InvokeRequired)
            {
                Invoke(new MethodInvoker(CheckButtons));
                return;
            }

            SetThreadCultureToCurrent();

            ButtonWink.Enabled = IsWinkPossible();
            // When wink is not possible, a running wink is stopped: the timer, icon and checked
            // state are all reset together.
            if (!ButtonWink.Enabled)
            {
                TimerWink.Enabled = false;
                SetWinkIcon(false);
                ButtonWink.Checked = false;
            }

            // enable edit button, when device is selected and values have been read
            ButtonEdit.Enabled = (IsEditIpPossible() || IsEditNamePossible());

            // The search button and progress bar both follow _isScanning, so a caller must clear
            // that flag before calling here.
            ButtonSearch.Enabled = !_isScanning;

            ToolStripProgressBar_Scan.Visible = _isScanning;
            ButtonCopyIP.Enabled = _macListOfSelectedDevices.Any();
            ButtonCopyMAC.Enabled = _macListOfSelectedDevices.Any();

            toolStripDropDownButton_Argee.Visible = _expertMode;

            // The ARGEE menu is enabled either when expert mode is on and every selected device
            // qualifies, or whenever _checkFunctionAvailability is false, which bypasses these
            // checks.
            toolStripDropDownButton_Argee.Enabled =
                (_expertMode && AllSelectedDevicesSupportArgee
                && !AllSelectedDevicesAreBeepSlaveOrMaster
                && AllSelectedDevicesAreTcpReachable) || _checkFunctionAvailability == false;

            // Firmware download needs all selected devices to be of one type, reachable over TCP,
            // IBTP-capable and without a running ARGEE program.
            toolStripButton_FirmwareDownload.Enabled =
                AllSelectedDevicesAreSameDeviceType
                && AllSelectedDevicesAreTcpReachable
                && AllSelectedDevicesSupportIbtp
                && AllSelectedDevicesHaveNoRunningArgeeProgram;

            toolStripMenuItem_LoadArgeeProgram.Enabled =
                IsArgeeProgramDownloadPossible;

            toolStripMenuItem_DisableArgeeProgram.Enabled = AllSelectedDevicesAreArgeeUnlocked
                                                            && AllSelectedDevicesHaveARunningArgeeProgram;

            toolStripMenuItem_LockArgeeProgram.Enabled = AllSelectedDevicesAreArgeeUnlocked;

            toolStripMenuItem_UnlockArgeeProgram.Enabled = AllSelectedDevicesAreArgeeLocked;

            toolStripMenuItem_OverwriteArgeeProgram.Enabled =
                IsArgeeProgramDownloadPossible &&
                AllSelectedDevicesHaveARunningArgeeProgram;

            toolStripDropDownButton_Beep.Enabled = _expertMode && AllSelectedDevicesSupportBeep;

            toolStripMenuItem_NetworkWink.Enabled = AllSelectedDevicesAreBeepMaster || AllSelectedDevicesAreBeepSlave;

            toolStripMenuItem_EnableMaster.Visible = false;
            toolStripMenuItem_DisableMaster.Visible = false;
            toolStripMenuItem_Discovery.Visible = false;
            toolStripMenuItem_EraseScanlist.Visible = false;
            toolStripButton_PortConfiguration.Enabled = AllSelectedDevicesSupportEipConfiguration;
            toolStripSeparator_BeforeExit.Visible = _expertMode;

            ToolStripMenuItem_PowerReset.Enabled = IsPowerResetPossible();
            ToolStripMenuItem_NetworkReset.Enabled = IsNetworkResetPossible();
            ToolStripMenuItem_CompleteFactoryReset.Enabled = IsFactoryResetPossible();
            ToolStripMenuItem_LegacyFactoryReset.Enabled = IsLegacyFactoryResetPossible();
            // The combined reset is enabled only for exactly one selected device that supports
            // either reset variant.
            ToolStripMenuItem_CombinedFactoryReset.Enabled = _macListOfSelectedDevices.Count == 1 && (IsFactoryResetPossible() || IsLegacyFactoryResetPossible());
            ToolStripMenuItem_SetClock.Enabled = IsSetClockPossible();

            toolStripDropDownButton_Reset.Enabled = true;

            // The tooltip is rebuilt from the base text on every call, so the remark lines do not
            // pile up.
            ToolStripMenuItem_CombinedFactoryReset.ToolTipText = Strings.IdSetDeviceParametersAndNetworkConfigurationToFactoryDefaultValues;
            // The ARGEE remark from the full factory reset is checked first. The legacy remark
            // appears only when the full reset is not possible.
            if (IsFactoryResetPossible())
            {
                ToolStripMenuItem_CombinedFactoryReset.ToolTipText += Environment.NewLine + GetArgeeResetRemarkText(_macOfSelectedDevice);
            }
            else if (IsLegacyFactoryResetPossible())
            {
                ToolStripMenuItem_CombinedFactoryReset.ToolTipText += Environment.NewLine + 
                    Strings.IdAPossiblyRunningProgramWillBeRemoved;
            }

            toolStripMenuItem_AutoScan.Image = _autoScanAfterStartup ? Properties.Resources.AutoScanActiveZenleto : Properties.Resources.AutoScanInactive;

            toolStripDropDownButton_Features.Visible = _hiddenFeatureMode;
            toolStripDropDownButton_Features.Enabled = _hiddenFeatureMode;

            ToolStripMenuItem_CompleteFactoryReset.Visible = _hiddenFeatureMode;
            ToolStripMenuItem_LegacyFactoryReset.Visible = _hiddenFeatureMode;
            loginToolStripMenuItem_Login.Visible = _hiddenFeatureMode;
            logoutToolStripMenuItem_Logout.Visible = _hiddenFeatureMode;
            readLoginStatusToolStripMenuItem_ReadLoginStatus.Visible = _hiddenFeatureMode;
            toolStripMenuItem_DisableArgeeProgram.Visible = _hiddenFeatureMode;
            enableARGEEProgramToolStripMenuItem.Visible = _hiddenFeatureMode;
            toolStripMenuItem_IbtpTestForm.Visible = _hiddenFeatureMode;
            toolStripComboBox_CheckFunctionAvailabilityOnOff.Visible = _hiddenFeatureMode;
            toolStripMenuItem_DhcpServerListImport.Visible = _hiddenFeatureMode;
            toolStripMenuItem_EnableMaster.Visible = _hiddenFeatureMode;
            toolStripMenuItem_DisableMaster.Visible = _hiddenFeatureMode;
            toolStripMenuItem_Discovery.Visible = _hiddenFeatureMode;
            toolStripMenuItem_DhcpServerListImport.Enabled = _isDhcpServerActive;
            // Only the value 1 shows as checked, so the one-time value -1 appears unchecked.
            checkWinPcapOnStartToolStripMenuItem.Checked = Properties.Settings.Default.CheckWinPcap == 1;

            toolStripButton_ViewMode.Enabled = AllSelectedDevicesAreOwnDevices;
        }

        /// <summary>
        /// Stops the scan in a fixed order: scan timer, scanning flag, stopwatch, DCP scan and scan
        /// thread. withUiUpdate false skips all control updates but still clears _autoScanRunning.
        /// </summary>
        public void ScanningFinished(bool withUiUpdate)
        {
            log.Debug("SCANNING FINISHED");

            TimerScan.Stop();
            TimerScan.Enabled = false;
            // The flag is cleared before the UI steps below, so that CheckButtons re-enables the
            // search button.
            _isScanning = false;
            _scanStopwatch.Reset();

            if (_dcpAvailable)
            {
                _dcpCommunication.StopScanForDevices();
            }

            if (_dcpScanForDevicesThread != null && _dcpScanForDevicesThread.IsAlive)
            {
                // The scan thread is aborted only if it still exists and is alive.
                _dcpScanForDevicesThread.Abort();
            }

            if (withUiUpdate)
            {
                UpdateStatusLabel();

                CheckButtons();

                ResizeListViewColumns();

                // Grows only, as new columns may have widened the list, but a window the user
                // enlarged is not reduced.
                AdjustIpatWindowWidth(true);

                ToolStripProgressBar_Scan.Visible = false;
                _listView.Sort();
                UpdateAllListViewItems();
            }

            _autoScanRunning = false;
        }

        private void ButtonSearch_Click(object sender, EventArgs e)
        {
            SearchForDevices();
        }

        /// <summary>
        /// Measures text by putting it into Label_TestInfos in a list view item's default font and
        /// reading the label's width plus 20 pixels. This changes that label's font and text.
        /// </summary>
        public int GetTextWidth(string txt)
        {
            var item = new ListViewItem();
            Label_TestInfos.Font = item.Font;
            Label_TestInfos.Text = txt;
            return Label_TestInfos.Width + 20;
        }

        private void IpAddressToolUI_Resize(object sender, EventArgs e)
        {
            // The list view fills the space below its top edge, minus the status bar height and a
            // 36-pixel margin.
            _listView.Height = Height - _listView.Top - StatusBar.Height - 36;
            _listView.Width = Width - 15;
        }

        private void ButtonCopyMenu_Click(object sender, EventArgs e)
        {
            ButtonCopyMenu.ShowDropDown();
        }

        private void ButtonLanguage_ButtonClick(object sender, EventArgs e)
        {
            ButtonLanguage.ShowDropDown();
        }

        private void IpAddressToolUI_KeyDown(object sender, KeyEventArgs e)
        {
            IpAddressToolUiKeyDown(e);
        }

        public void IpAddressToolUiKeyDown(KeyEventArgs e)
        {
            // Escape matches by KeyCode, so it stops a scan with any modifier held. It does
            // nothing when no scan is running.
            if (e.KeyCode == Keys.Escape)
            {
                //Beenden der Suche
                if (_isScanning)
                {
                    ScanningFinished(true);
                }
            }
            else if (e.KeyData == (Keys.F5 | Keys.Shift))
            {
                ResetScanResults();
            }
            else if (e.KeyData == Keys.F2)
            {
                // edit IP-Address
                if (IsEditIpPossible())
                {
                    ShowEditForm();
                }
            }
            else if (e.KeyCode == Keys.F5)
            {
                SearchForDevices();
            }
            else if (e.KeyData == Keys.F3)
            {
                if (IsWinkPossible())
                {
                    SendWink();
                }
            }
            else if (e.KeyData == Keys.F4)
            {
                toolStripDropDownButton_Reset.ShowDropDown();
            }
            else if (e.KeyData == Keys.F6)
            {
                // DHCP
                ButtonDhcpClick();
            }
            else if (e.KeyData == Keys.F7)
            {
                // Port configuration
                StartEipTool();
            }
            else if (e.KeyData == Keys.F8)
            {
                // F8 opens the ARGEE menu only if CheckButtons has enabled it.
                if (toolStripDropDownButton_Argee.Enabled)
                    toolStripDropDownButton_Argee.ShowDropDown();
            }
            else if (e.KeyData == (Keys.C | Keys.Control))
            {
                CopySelectedRows();
            }
            else if (e.KeyData == (Keys.F | Keys.Control | Keys.Alt))
            {
                // The hidden features (Features menu and hidden items) on and off
                _hiddenFeatureMode = !_hiddenFeatureMode;
                CheckButtons();
                AdjustIpatWindowWidth();
            }
        }

        private void ResetScanResults()
        {
            // Clears the list, the selection and the device manager before the label and buttons
            // are refreshed, so both see an empty state.
            _listView.Items.Clear();
            _macOfSelectedDevice = null;
            _macListOfSelectedDevices.Clear();
            UpdateStatusLabel();
            _ipatDeviceManager.Reset();
            CheckButtons();
        }

        private void toolStripButton_ViewMode_Click(object sender, EventArgs e)
        {
            // Leaving expert mode needs no login. Entering it requires a valid login to every
            // selected device.
            if (_expertMode)
            {
                ChangeViewMode();
                return;
            }

            bool isSuccessfullyLoggedIn = true;

            // Iterates over a copy, so the loop is not affected if the selection list changes
            // during a login.
            foreach (PhysicalAddress macAddress in CopyMacAddressList(_macListOfSelectedDevices))
            {
                IPAddress localNic = _ipatDeviceManager.GetNetworkAdapterIp(macAddress);
                // Each local adapter IP has its own ArgeeCommunication. The password event is
                // attached only for this one login and removed again, so handlers do not pile up
                // on that shared object.
                ArgeeCommunication argeeCommunication = _argeeCommunicationManager.ArgeeCommunications[localNic];
                IPAddress ipAddressOfDevice = _ipatDeviceManager.GetIpAddress(macAddress);
                argeeCommunication.NeedPasswordForArgeeDeviceEventHandler += AskForPassword;
                argeeCommunication.DefaultWebserverPassword = _defaultWebserverPassword;
                var loginResult = argeeCommunication.TryToLogIn(macAddress, ipAddressOfDevice, 3);
                argeeCommunication.NeedPasswordForArgeeDeviceEventHandler -= AskForPassword;

                // A failed login does not stop the loop, so every device is tried. With no
                // selected devices the flag stays true, and the mode switches.
                if (loginResult != ArgeeCommunication.TryToLoginResult.Valid)
                {
                    isSuccessfullyLoggedIn = false;
                }
            }
            if (isSuccessfullyLoggedIn)
            {
                ChangeViewMode();
            }
        }

        private void ChangeViewMode()
        {
            //Expertenmodus ein / aus
            _expertMode = !_expertMode;
            // Each step below depends on the new _expertMode value, ending with the full width
            // pass because expert items change the toolbar size.
            toolStripButton_ViewMode.Image = _expertMode ? Properties.Resources.SwitchOnZenleto : Properties.Resources.SwitchOff;
            UpdateColumnVisibility(_expertMode);
            CheckButtons();
            SetViewModeText();
            AdjustIpatWindowWidth();
        }

        private void toolStripMenuItem_IbtpTestForm_Click(object sender, EventArgs e)
        {
            if (_macOfSelectedDevice != null)
            {
                // Opens a modeless test form for the focused device, using its IP and the IBTP
                // communication for its local adapter.
                var ibtp = new IbtpTestForm(_macOfSelectedDevice, _ipatDeviceManager.GetIpAddress(_macOfSelectedDevice),
                                            _ibtpCommunicationManager.IbtpCommunications[
                                                _ipatDeviceManager.GetNetworkAdapterIp(_macOfSelectedDevice)]);
                ibtp.Show();
            }
        }

        private void toolStripButton_PortConfiguration_Click(object sender, EventArgs e)
        {
            StartEipTool();
        }

        private void ToolStripMenuItem_CombinedFactoryReset_Click(object sender, EventArgs e)
        {
            ButtonCombinedFactoryReset();
        }

        private void ShowPartlyRefuseDueToActivePlcConnectionMessage(IPAddress ipAddressOfDevice)
        {
            // The IP is placed straight after the first text, and the second resource text follows
            // with no separator added.
            ShowMessageBox($"{Strings.IdTheOperationCouldNotBeExecutedForIp} {ipAddressOfDevice}{Strings.IdBecauseThereIsAnActiveConnectionToAPlc}");
        }

        private void ShowMessageBox(string text, MessageBoxIcon icon = MessageBoxIcon.Error)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                            {
                                ShowMessageBox(text, icon);
                            }
                ));
                return;
            }
            SetThreadCultureToCurrent();
            // The form is the owner, so the box stays in front of the main window. The icon
            // defaults to Error.
            MessageBox.Show(this, text, _messageBoxTitle, MessageBoxButtons.OK,
                                                         icon);
        }

        private void toolStripMenuItem_LoadArgeeProgram_Click(object sender, EventArgs e)
        {
            StartArgeeProgramDownloadTool(Brarivik.Argee.ProgramDownload.DownloadMode.SelectedFile);
        }


        private void legacyFactoryResetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ButtonLegacyFactoryResetClick();
        }

        private void networkResetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ButtonNetworkReset();
        }

        private void CompleteFactoryResetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ButtonFactoryReset();
        }

        private void PowerResetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ButtonPowerResetClick();
        }

        private void DisableARGEEProgramToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DisableArgeeProgram();
        }

        private void toolStripMenuItem_OverwriteArgeeProgram_Click(object sender, EventArgs e)
        {
            // Starts the same download tool as the load item, but in EmptyProgramFile mode instead
            // of SelectedFile.
            StartArgeeProgramDownloadTool(Brarivik.Argee.ProgramDownload.DownloadMode.EmptyProgramFile);
        }
    }
}
