/*
 * Carries out the device commands behind the service tool's toolbar and list view: factory resets,
 * ARGEE program changes, login checks, IP and name edits, wink signals, DHCP server control and
 * opening a device's web page. Every command works on the MAC addresses in
 * _macListOfSelectedDevices or _macOfSelectedDevice and looks up each device's protocol, IP
 * address and network adapter in _ipatDeviceManager. It then sends the command over the DCP, IBTP,
 * ARGEE or MTXP communication object for that adapter. Most changing commands first check for
 * unanswered devices and active PLC connections, then ask the user to confirm. Results are written
 * back into _ipatDeviceManager and the list view is refreshed or re-sorted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;

using Brarivik.Argee;
using Brarivik.Argee.ProgramDownload;
using ArgeeDevice = Brarivik.Argee.ProgramDownload.ArgeeDevice;
using Brarivik.Common.Logging;
using Brarivik.Common.Types;
using Brarivik.Protocols.Dhcp.Server;
using Brarivik.Protocols.Dcp;
using Brarivik.Protocols.Ibtp;
using Brarivik.Protocols.Mtxp;
using Brarivik.Protocols.Mtxp.Scan;
using Brarivik.Protocols.Tcp;
using Brarivik.ServiceTool.Properties;

namespace Brarivik.ServiceTool
{
	public partial class ServiceToolUi : Form
	{
		private readonly string _firewallRuleName = "Fabrikam Service Tool ISC";

		private readonly string _defaultWebserverPassword = "<default-webserver-password>";

		private readonly int _scanTime = 3000;

		/// <summary>
		/// Shared selection read by most commands; methods that pass it to background work copy it
		/// first with CopyMacAddressList, so a later change of selection does not alter the running
		/// job.
		/// </summary>
		private readonly List<PhysicalAddress> _macListOfSelectedDevices = new List<PhysicalAddress>();

		private readonly Stopwatch _scanStopwatch = new Stopwatch();

		private bool _dcpScanEnabled = true;

		private bool _ibtpScanEnabled = true;

		private bool _mtxpScanEnabled = true;

		private bool _argeeScanEnabled = true;

		private bool _beepScanEnabled = true;

		private readonly bool _activeProtocolScanEnabled = true;

		private bool _checkFunctionAvailability = true;

		/// <summary>
		/// Starts at construction time, so before any device is found it holds the moment the form
		/// was created.
		/// </summary>
		private DateTime _lastDeviceFoundDateTime = DateTime.Now;

		private string _dhcpServerListImportLastFilename = "";

		/// <summary>
		/// Read from the localized strings on every access, so message box titles follow the
		/// current UI language.
		/// </summary>
		private string _messageBoxTitle => Strings.IdApplicationName;

		/// <summary>
		/// Each entry pairs a culture with its flag image; FillLanguagesDropDown builds the
		/// language menu from this list in the order given.
		/// </summary>
		private List<LanguageDefinition> _languages;

		private readonly ToolTip _toolTip = new ToolTip();

		/// <summary>
		/// Column definitions keyed by a short name; ShowEditForm looks up the "name" key to
		/// compare against the current sort column.
		/// </summary>
		private readonly Dictionary<string, ColumnDefinition> _columns;

		/// <summary>
		/// Passes straight through to Settings.Default with no cached copy, so a change is visible
		/// at once to every reader of the setting.
		/// </summary>
		public bool LogTimeCriticalParts
		{
			get
			{
				return Settings.Default.LogTimeCriticalParts;
			}
			set
			{
				Settings.Default.LogTimeCriticalParts = value;
			}
		}

		public bool OverrideExistingArgeePrograms
		{
			get
			{
				return Settings.Default.OverrideExistingArgeePrograms;
			}
			set
			{
				Settings.Default.OverrideExistingArgeePrograms = value;
			}
		}

		public ServiceToolUi()
		{
			// The language list and the column dictionary are built before InitializeComponent, so
			// they already exist when designer code or the calls after it use them.
			_languages = new List<LanguageDefinition>
			{
				new LanguageDefinition
				{
					CultureInfo = System.Globalization.CultureInfo.GetCultureInfo("en-US"),
					Image = Resources.English2
				},
				new LanguageDefinition
				{
					CultureInfo = System.Globalization.CultureInfo.GetCultureInfo("zh-CN"),
					Image = Resources.Chinese2
				},
				new LanguageDefinition
				{
					CultureInfo = System.Globalization.CultureInfo.GetCultureInfo("de-DE"),
					Image = Resources.German2
				},
				new LanguageDefinition
				{
					CultureInfo = System.Globalization.CultureInfo.GetCultureInfo("es-ES"),
					Image = Resources.Spain2
				},
				new LanguageDefinition
				{
					CultureInfo = System.Globalization.CultureInfo.GetCultureInfo("fr-FR"),
					Image = Resources.France2
				},
				new LanguageDefinition
				{
					CultureInfo = System.Globalization.CultureInfo.GetCultureInfo("it-IT"),
					Image = Resources.Italian2
				},
				new LanguageDefinition
				{
					CultureInfo = System.Globalization.CultureInfo.GetCultureInfo("pt-PT"),
					Image = Resources.Portugese2
				}
			};
			_columns = new Dictionary<string, ColumnDefinition>();
			InitializeComponent();
			// Must run after InitializeComponent, which creates the controls the dropdown is
			// filled into.
			FillLanguagesDropDown();
			InitializeIpAddressTool();
		}

		/// <summary>
		/// Resets only the single selected device. If that device does not run an ARGEE program and
		/// has an active PLC connection, the reset is refused, naming the first such IP address.
		/// Otherwise the user must accept the PLC warning, the device's own reset warning and a
		/// yes/no question that includes ARGEE remark text.
		/// </summary>
		private void ButtonCombinedFactoryReset()
		{
			PhysicalAddress physicalAddress = _macOfSelectedDevice;
			List<IPAddress> activeProtocolIpAddresses;
			CheckDevicesForActiveProtocols(new List<PhysicalAddress> { physicalAddress }, out activeProtocolIpAddresses);
			if (!AllSelectedDevicesHaveARunningArgeeProgram && activeProtocolIpAddresses.Count > 0)
			{
				ShowPartlyRefuseDueToActivePlcConnectionMessage(activeProtocolIpAddresses[0]);
				return;
			}
			if (!AskForPermissionToMakeChangesWhilePlcConnection(activeProtocolIpAddresses) || !CheckAndShowWarningMessageBox(_ipatDeviceManager.GetFactoryResetWarning(physicalAddress)))
			{
				return;
			}
			if (physicalAddress != null)
			{
				string questionText = Strings.IdResetTheDeviceToFactorySettings;
				string argeeResetRemarkText = GetArgeeResetRemarkText(physicalAddress);
				questionText = questionText + Environment.NewLine + Environment.NewLine + argeeResetRemarkText;
				if (ShowMessageBoxWithYesNoQuestion(questionText) != DialogResult.Yes)
				{
					return;
				}
				bool resetSent = false;
				IPAddress ipAddress = _ipatDeviceManager.GetIpAddress(physicalAddress);
				// With availability checks off, this first branch is always taken, so only the
				// IBTP reset path can run and the legacy branch below is unreachable. A DCP-only
				// device that reports factory reset support also enters this branch, sends nothing
				// and leaves resetSent false.
				if (!_checkFunctionAvailability || _ipatDeviceManager.GetSupportsFactoryReset(physicalAddress))
				{
					if (_ipatDeviceManager.GetIsIbtpDevice(physicalAddress))
					{
						// The device is asked again before sending; a missing answer shows the
						// standard message and sends no reset.
						if (!IsIbtpDevicePresent(physicalAddress))
						{
							ShowDeviceDidNotAnswerMessage(new List<PhysicalAddress> { physicalAddress });
						}
						else if (!_ipatDeviceManager.GetSupportsGomRead(physicalAddress) || CheckDeviceAndTryToLoginForFactoryReset(physicalAddress))
						{
							IPAddress networkAdapterIp = _ipatDeviceManager.GetNetworkAdapterIp(physicalAddress);
							_ibtpCommunicationManager.IbtpCommunications[networkAdapterIp].FactoryReset(physicalAddress, ipAddress);
							log.Debug("Send factory reset via IBTP to " + (physicalAddress?.ToString()));
							resetSent = true;
						}
					}
				}
				else if (!_checkFunctionAvailability || _ipatDeviceManager.GetSupportsLegacyFactoryReset(physicalAddress))
				{
					// The legacy path prefers DCP when a device speaks both protocols; the DCP
					// call reports its own success, while IBTP sends are treated as sent once
					// issued.
					if (_ipatDeviceManager.GetIsDcpDevice(physicalAddress))
					{
						resetSent = _dcpCommunication.FactoryReset(_ipatDeviceManager.GetNetworkAdapterIp(physicalAddress, isIbtpDevice: false, isDcpDevice: true), physicalAddress);
						log.Debug("Send factory reset via DCP to" + physicalAddress);
					}
					else if (_ipatDeviceManager.GetIsIbtpDevice(physicalAddress))
					{
						if (!IsIbtpDevicePresent(physicalAddress))
						{
							ShowDeviceDidNotAnswerMessage(new List<PhysicalAddress> { physicalAddress });
						}
						else
						{
							IPAddress networkAdapterIp = _ipatDeviceManager.GetNetworkAdapterIp(physicalAddress);
							_ibtpCommunicationManager.IbtpCommunications[networkAdapterIp].LegacyFactoryReset(physicalAddress, ipAddress);
							log.Debug("Send legacy factory reset via IBTP to" + physicalAddress);
							resetSent = true;
						}
					}
				}
				// Follow-up runs only when a reset was actually sent, so refused or unanswered
				// devices keep their list entry unchanged.
				if (resetSent)
				{
					// An unlocked device that was running an ARGEE program is re-added with
					// IsArgeeRunning false, so the list shows the program as stopped after the
					// reset.
					if (!_ipatDeviceManager.GetArgeeLockState(physicalAddress) && _ipatDeviceManager.GetIsArgeeRunning(physicalAddress))
					{
						IpatDevice ipatDevice = new IpatDevice
						{
							Identifier = physicalAddress,
							MacAddress = physicalAddress,
							IsArgeeDevice = true,
							IsArgeeRunning = false
						};
						_ipatDeviceManager.Add(ipatDevice);
					}
					ShowResetIpConfiguration(physicalAddress, ipAddress);
					SortListView();
					// The full list refresh runs on a pool thread so the dialog flow returns to
					// the UI at once.
					Task.Factory.StartNew(delegate
					{
						UpdateAllListViewItems();
					}, CancellationToken.None, TaskCreationOptions.PreferFairness, TaskScheduler.Default);
				}
			}
			else
			{
				throw new Exception("No device selected!");
			}
		}

		/// <summary>
		/// Works on the first selected device only and does nothing when the selection is empty. It
		/// opens a TCP connection to that device's IP on port 58553 and returns silently if the
		/// connection fails. Otherwise it runs an MTXP program download with the given byte array
		/// and records success or failure in the local ARGEE device status. The using blocks
		/// dispose the MTXP layer before the TCP connection it wraps.
		/// </summary>
		private void OverwriteArgeeProgram()
		{
			if (_macListOfSelectedDevices.Any())
			{
				PhysicalAddress physicalAddress = _macListOfSelectedDevices.First();
				_ipatDeviceManager.GetIsArgeeDevice(physicalAddress);
				ArgeeDevice argeeDevice = new ArgeeDevice { IpAddress = new ComparableIpAddress(_ipatDeviceManager.GetIpAddress(physicalAddress, true, false).GetAddressBytes()) };
				ComparableIpAddress ipAddress = argeeDevice.IpAddress;
				using (TcpCommunication tcpCommunication = new TcpCommunication())
				{
					if (!tcpCommunication.Connect(ipAddress, 58553))
					{
						return;
					}
					using (MtxpCommunication hardwareCommunication = new MtxpCommunication(tcpCommunication))
					{
						MtxpFirmwareDownload mtxpFirmwareDownload = new MtxpFirmwareDownload(hardwareCommunication);
						if (mtxpFirmwareDownload.DownloadArgeeProgram(new byte[0]))
						{
							argeeDevice.DeviceStatus = ArgeeDevice.DeviceStatusEnum.Successful;
						}
						else
						{
							argeeDevice.DeviceStatus = ArgeeDevice.DeviceStatusEnum.Failed;
						}
						tcpCommunication.Disconnect();
					}
				}
			}
		}

		/// <summary>
		/// Removes the ARGEE program from all selected devices. It stops on the first failing
		/// check: any device that did not answer, then any device with a PLC connection and no
		/// ARGEE program running. Only after the PLC permission and the delete confirmation does
		/// SetArgeeProgramState(false, …) run on a pool thread, using the copied MAC list.
		/// </summary>
		private void DisableArgeeProgram()
		{
			List<PhysicalAddress> macAddresses = CopyMacAddressList(_macListOfSelectedDevices);
			CheckDevicesForActiveProtocols(macAddresses, out var activeProtocolIpAddresses);
			List<PhysicalAddress> macAddressesNotAnswering = MacAddressesOfSelectedDevicesNotAnswering;
			List<IPAddress> devicesWithActiveProtocolAndNoArgeeProgramRunning = GetDevicesWithActiveProtocolAndNoArgeeProgramRunning(activeProtocolIpAddresses);
			if (macAddressesNotAnswering.Count > 0)
			{
				ShowDeviceDidNotAnswerMessage(macAddressesNotAnswering);
				return;
			}
			if (devicesWithActiveProtocolAndNoArgeeProgramRunning.Count > 0)
			{
				ShowTotalRefuseDueToActivePlcConnectionMessage(devicesWithActiveProtocolAndNoArgeeProgramRunning);
				return;
			}
			if (AskForPermissionToMakeChangesWhilePlcConnection(activeProtocolIpAddresses) && ShowMessageBoxWithYesNoQuestion(Strings.IdDoYouReallyWantToDeleteTheArgeeProgramTheDeviceSWillBeRestartedAfterDeleting) == DialogResult.Yes)
			{
				Task.Factory.StartNew(delegate
				{
					SetArgeeProgramState(false, macAddresses, true);
				}, CancellationToken.None, TaskCreationOptions.PreferFairness, TaskScheduler.Default);
			}
		}

		/// <summary>
		/// Asks the selected device's ARGEE channel whether the current login is still valid and
		/// reports the enum result in a message box and the debug log.
		/// </summary>
		private void ReadLoginStatus()
		{
			if (_macOfSelectedDevice != null)
			{
				IPAddress networkAdapterIp = _ipatDeviceManager.GetNetworkAdapterIp(_macOfSelectedDevice);
				ArgeeCommunication argeeCommunication = _argeeCommunicationManager.ArgeeCommunications[networkAdapterIp];
				IPAddress ipAddress = _ipatDeviceManager.GetIpAddress(_macOfSelectedDevice, true, false);
				// The result is shown whether or not the call succeeds.
				ArgeeCommunication.TryIsLoginValidResult isLoginValidResult = ArgeeCommunication.TryIsLoginValidResult.NotSet;
				argeeCommunication.TryIsLoginValid(_macOfSelectedDevice, ipAddress, out isLoginValidResult);
				log.Debug("IsLoginValid = " + isLoginValidResult);
				ShowMessageBox("IsLoginValid = " + isLoginValidResult, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Logs into the selected device through the ARGEE channel of its network adapter.
		/// AskForPassword is attached only around TryToLogIn, so a password prompt can appear
		/// during this call and the handler is detached again afterwards. The default password is
		/// set on the channel before the attempt, and the resulting enum value is shown as text.
		/// </summary>
		private void LogIntoDevice()
		{
			if (_macOfSelectedDevice != null)
			{
				IPAddress networkAdapterIp = _ipatDeviceManager.GetNetworkAdapterIp(_macOfSelectedDevice);
				ArgeeCommunication argeeCommunication = _argeeCommunicationManager.ArgeeCommunications[networkAdapterIp];
				IPAddress ipAddress = _ipatDeviceManager.GetIpAddress(_macOfSelectedDevice, true, false);
				argeeCommunication.NeedPasswordForArgeeDeviceEventHandler += AskForPassword;
				argeeCommunication.DefaultWebserverPassword = _defaultWebserverPassword;
				ArgeeCommunication.TryToLoginResult loginResult = argeeCommunication.TryToLogIn(_macOfSelectedDevice, ipAddress, 3);
				argeeCommunication.NeedPasswordForArgeeDeviceEventHandler -= AskForPassword;
				ShowMessageBox(loginResult.ToString(), MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Reads a CSV file into a table and passes each row's address data to the DHCP server. The
		/// filename is remembered only after the file has been read into a table. Rows are applied
		/// one by one, so a bad row stops the import after earlier rows were already assigned. Any
		/// exception stops the server, clears _isDhcpServerActive and refreshes the status label
		/// and buttons.
		/// </summary>
		private void ImportDhcpServerList(string filename)
		{
			try
			{
				DataTable dataTableFromCsvFile = _ipatHelpers.GetDataTableFromCsvFile(filename);
				_dhcpServerListImportLastFilename = filename;
				foreach (DataRow row in dataTableFromCsvFile.Rows)
				{
					// Column order is MAC, address, subnet mask, then the gateway. Colons are
					// removed before parsing, so "00:11:22:33:44:55" is read as "001122334455".
					PhysicalAddress macAddress = PhysicalAddress.Parse(row[0].ToString().Replace(":", "").Trim());
					IPAddress ipAddress = IPAddress.Parse(row[1].ToString().Trim());
					IPAddress subnetMask = IPAddress.Parse(row[2].ToString().Trim());
					IPAddress gateway = IPAddress.Parse(row[3].ToString().Trim());
					_dhcpServer.AssignIpData(macAddress, ipAddress, subnetMask, gateway);
				}
			}
			catch
			{
				ShowMessageBox("Failed to import assignment list for DHCP server. Server will be stopped and assigment list cleared.", MessageBoxIcon.Hand);
				log.Warn("Failed to import assignment list for DHCP server. Server will be stopped and assigment list cleared.");
				_dhcpServer.Stop();
				_isDhcpServerActive = false;
				UpdateStatusLabel();
				UpdateDhcpButton();
				CheckButtons();
			}
		}

		/// <summary>
		/// For each selected device, sends a login request carrying a fresh random 8-character
		/// string instead of any known password.
		/// </summary>
		private void LogoutOfDevice()
		{
			foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
			{
				IPAddress networkAdapterIp = _ipatDeviceManager.GetNetworkAdapterIp(macAddress);
				ArgeeCommunication argeeCommunication = _argeeCommunicationManager.ArgeeCommunications[networkAdapterIp];
				IPAddress ipAddress = _ipatDeviceManager.GetIpAddress(macAddress, true, false);
				argeeCommunication.SendLoginRequest(macAddress, ipAddress, RandomString(8));
			}
		}

		/// <summary>
		/// Shows the selected device's active-protocol flag and protocol set, e.g. "Protocols
		/// active: True" followed by the enum text on the next line.
		/// </summary>
		private void ShowActiveProtocols()
		{
			if (_macOfSelectedDevice != null)
			{
				bool hasActiveProtocols = _ipatDeviceManager.GetHasActiveProtocols(_macOfSelectedDevice);
				CommonEnums.ActiveProtocolsType activeProtocols = _ipatDeviceManager.GetActiveProtocols(_macOfSelectedDevice);
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append("Protocols active: ");
				stringBuilder.Append(hasActiveProtocols.ToString());
				stringBuilder.AppendLine("");
				stringBuilder.AppendLine(activeProtocols.ToString());
				log.Debug(stringBuilder.ToString());
				ShowMessageBox(stringBuilder.ToString(), MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// May be called from any thread; off the UI thread it re-invokes itself on the UI thread
		/// and returns, so everything below runs on the form's own thread.
		/// </summary>
		public void ShowEditForm()
		{
			if (InvokeRequired)
			{
				Invoke((MethodInvoker)delegate
				{
					ShowEditForm();
				});
				return;
			}
			SetThreadCultureToCurrent();
			List<PhysicalAddress> macList = CopyMacAddressList(_macListOfSelectedDevices);
			CheckDevicesForActiveProtocols(macList, out var activeProtocolIpAddresses);
			List<PhysicalAddress> macAddressesNotAnswering = MacAddressesOfSelectedDevicesNotAnswering;
			// Unanswered devices are only reported here; the edit dialog is not opened until all
			// selected devices respond.
			if (macAddressesNotAnswering.Count > 0)
			{
				ShowDeviceDidNotAnswerMessage(macAddressesNotAnswering);
			}
			else if (AskForPermissionToMakeChangesWhilePlcConnection(activeProtocolIpAddresses) && CheckAndShowWarningMessageBox(_ipatDeviceManager.GetIpConfigurationChangeWarning(_macOfSelectedDevice)))
			{
				CheckButtons();
				// The dialog receives every known address, mask, gateway and name, along with the
				// selected devices' configurations, and a flag telling whether IP editing is
				// possible.
				_editForm.InitEditForm(GetIpConfigurationsOfSelectedDevices(), _ipatDeviceManager.GetAllIpAddresses(), _ipatDeviceManager.GetAllSubNetMasks(), _ipatDeviceManager.GetAllGatewayAddresses(), _ipatDeviceManager.GetAllNames(), IsEditIpPossible());
				_editForm.StartPosition = FormStartPosition.CenterParent;
				if (_editForm.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				if (_editForm.IsIpConfigurationChanged)
				{
					// Each changed configuration is sent separately with a 100 ms pause between
					// sends, e.g. three devices add about 300 ms before the list is refreshed and
					// sorted.
					foreach (IpConfigurationDevice changedIpConfiguration in _editForm.ChangedIpConfigurationList)
					{
						SetIpConfiguration(changedIpConfiguration.Identifier, changedIpConfiguration.MacAddress, changedIpConfiguration.IpAddress, changedIpConfiguration.SubNetMask, changedIpConfiguration.Gateway, _editForm.PermanentChangeSelected);
						Thread.Sleep(100);
					}
					UpdateAllListViewItems();
					SortListView();
				}
				// Leaves once IP changes are applied when no name was changed; a cancelled dialog
				// returned earlier, before any change.
				if (!_editForm.IsNameChanged)
				{
					return;
				}
				bool nameChanged = false;
				// Names are changed only on DCP devices. For any other device nameChanged stays false
				// and the list is not updated.
				if (_ipatDeviceManager.GetIsDcpDevice(_macOfSelectedDevice) && _editForm.NewName != null)
				{
					nameChanged = _dcpCommunication.SetName(_ipatDeviceManager.GetNetworkAdapterIp(_macOfSelectedDevice, isIbtpDevice: false, isDcpDevice: true), _macOfSelectedDevice, _editForm.NewName, permanent: true);
				}
				if (nameChanged)
				{
					IpatDevice ipatDevice = new IpatDevice();
					ipatDevice.Identifier = _macOfSelectedDevice;
					ipatDevice.MacAddress = _macOfSelectedDevice;
					ipatDevice.Name = _editForm.NewName;
					ipatDevice.IsDcpDevice = true;
					_ipatDeviceManager.Add(ipatDevice);
					// The list is re-sorted only when it is currently sorted by the name column,
					// since only then can the new name move the row.
					if (_listViewColumnSorter.SortColumn == _columns["name"].Id)
					{
						_listView.Sort();
					}
				}
			}
		}

		/// <summary>
		/// Sends one wink per selected device and returns true if at least one wink was sent. IBTP
		/// is checked first and ends the loop pass, so a device that speaks both protocols is
		/// winked over IBTP only. Unanswered IBTP devices are skipped here and reported after the
		/// loop.
		/// </summary>
		public bool SendWink()
		{
			bool result = false;
			List<PhysicalAddress> winkFailedDevices = new List<PhysicalAddress>();
			List<PhysicalAddress> macAddressesNotAnswering = MacAddressesOfSelectedDevicesNotAnswering;
			foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
			{
				if (_ipatDeviceManager.GetIsIbtpDevice(macAddress))
				{
					IPAddress ipAddress = _ipatDeviceManager.GetIpAddress(macAddress);
					IPAddress networkAdapterIp = _ipatDeviceManager.GetNetworkAdapterIp(macAddress);
					if (!macAddressesNotAnswering.Contains(macAddress))
					{
						_ibtpCommunicationManager.IbtpCommunications[networkAdapterIp].Wink(macAddress, ipAddress);
						result = true;
					}
					continue;
				}
				if (_ipatDeviceManager.GetIsDcpDevice(macAddress))
				{
					// The DCP wink reports its own result; failed devices are collected and listed
					// together after the loop.
					if (!_dcpCommunication.Wink(_ipatDeviceManager.GetNetworkAdapterIp(macAddress, isIbtpDevice: false, isDcpDevice: true), macAddress))
					{
						winkFailedDevices.Add(macAddress);
					}
					else
					{
						result = true;
					}
					log.Debug("Send wink command via DCP to" + macAddress);
				}
			}
			// Any failure turns off the repeating wink timer, unchecks the wink button and resets
			// its icon, then names the failed devices with MAC and IP.
			if (winkFailedDevices.Count > 0)
			{
				TimerWink.Enabled = false;
				ButtonWink.Checked = false;
				SetWinkIcon(showIconForOn: false);
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.AppendLine(Strings.IdWinkFailedForTheFollowingDeviceS);
				stringBuilder.AppendLine(ReturnNumberedListOfDevicesWithMacAndIp(winkFailedDevices));
				ShowMessageBox(stringBuilder.ToString(), MessageBoxIcon.Hand);
			}
			if (macAddressesNotAnswering.Count > 0)
			{
				TimerWink.Enabled = false;
				ButtonWink.Checked = false;
				SetWinkIcon(showIconForOn: false);
				ShowDeviceDidNotAnswerMessage(macAddressesNotAnswering);
			}
			return result;
		}

		/// <summary>
		/// Winks through BEEP masters: each selected slave is replaced by its master's MAC, and
		/// duplicates are removed. A master plus two of its slaves therefore yields one frame.
		/// Returns true if at least one frame was sent.
		/// </summary>
		public bool SendBeepNetworkWink()
		{
			bool result = false;
			List<PhysicalAddress> macAddressesNotAnswering = MacAddressesOfSelectedDevicesNotAnswering;
			// One frame object is reused for every master; only its Mac field changes before each
			// conversion to bytes.
			IbtpFrame ibtpFrame = new IbtpFrame();
			ibtpFrame.Ver = 4;
			ibtpFrame.GomUid = new byte[4] { 0, 90, 0, 22 };
			ibtpFrame.Cmd = 13;
			List<PhysicalAddress> beepMasterMacAddresses = new List<PhysicalAddress>();
			foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
			{
				if (_ipatDeviceManager.GetIsBeepMasterDevice(macAddress))
				{
					beepMasterMacAddresses.Add(macAddress);
				}
				else if (_ipatDeviceManager.GetIsBeepSlaveDevice(macAddress))
				{
					beepMasterMacAddresses.Add(_ipatDeviceManager.GetBeepMasterMacAddressFromSlave(macAddress));
				}
			}
			beepMasterMacAddresses = beepMasterMacAddresses.Distinct().ToList();
			foreach (PhysicalAddress masterMacAddress in beepMasterMacAddresses)
			{
				// Masters that the device manager does not report as BEEP devices are skipped, as
				// are masters on the unanswered list.
				if (!_ipatDeviceManager.GetIsBeepDevice(masterMacAddress))
				{
					continue;
				}
				IPAddress ipAddress = _ipatDeviceManager.GetIpAddress(masterMacAddress);
				IPAddress networkAdapterIp = _ipatDeviceManager.GetNetworkAdapterIp(masterMacAddress);
				if (!macAddressesNotAnswering.Contains(masterMacAddress))
				{
					ibtpFrame.Mac = masterMacAddress.GetAddressBytes();
					byte[] cmdBuffer = new IbtpFrameConverter().ConvertIbtpFrameToByteArray(ibtpFrame);
					_ibtpCommunicationManager.IbtpCommunications[networkAdapterIp].SendDataViaUdp(cmdBuffer, ipAddress);
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Shuts down background work when the form closes. The shutdown flag is set before the
		/// scan schedulers stop. The DHCP event is detached before the server stops, so no
		/// new-device callback reaches a closing form. Scanning is finished without a UI update,
		/// network cards are closed, and settings are saved last.
		/// </summary>
		private void DoClose()
		{
			_ipatIsShuttingDown = true;
			_mtxpScanScheduler.StopProcessing();
			_argeeScanScheduler.StopProcessing();
			_beepScanScheduler.StopProcessing();
			_ibtpScanScheduler.StopProcessing();
			if (_dhcpServer != null)
			{
				_dhcpServer.FoundNewDhcpDeviceEventHandler -= FoundNewDhcpDevice;
				_dhcpServer.Stop();
			}
			ScanningFinished(withUiUpdate: false);
			_dcpCommunication.CloseAllNetworkCards();
			SaveSettings();
		}

		/// <summary>
		/// Returns true unless the registry value "Release" under the given key is exactly
		/// "RELEASE". A missing key or value also yields true, since both come back as an empty
		/// string after Convert.ToString.
		/// </summary>
		private bool IsMusterkennzeichnungNecessary()
		{
			bool result = false;
			if (Convert.ToString(Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Fabrikam\\Products\\" + "7B5187A5-5650-49F6-949A-1B971F5C804E", "Release", "")) != "RELEASE")
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Toggles the DHCP server. When it is off, the settings dialog is shown and the server is
		/// restarted on the chosen adapter with the chosen lease time. A second DHCP server on the
		/// network only triggers a warning and does not block the start. When the server is on, it
		/// is stopped and the status is reset. CheckButtons runs in every case to match button
		/// states to the new server state.
		/// </summary>
		public void ButtonDhcpClick()
		{
			if (!_isDhcpServerActive)
			{
				_dhcpForm.StartPosition = FormStartPosition.CenterParent;
				_dhcpForm.ShowInTaskbar = false;
				if (_dhcpForm.ShowDialog(this) == DialogResult.OK && _dhcpForm.StartDhcpServer)
				{
					if (_dhcpServer.IsAnotherDhcpServerPresent(IPAddress.Parse(_dhcpForm.GetSelectedNetworkAdapterIp())))
					{
						ShowErrorMessages(this, new List<string> { Strings.IdWarningThereSeemsToBeAnotherDhcpServerInTheNetwork });
					}
					// Stop is called before Start so a previous instance never stays bound. If
					// Start fails, _isDhcpServerActive stays false and an error is shown.
					_dhcpServer.Stop();
					if (_dhcpServer.Start(_dhcpForm.GetSelectedNetworkAdapterIp(), _dhcpForm.LeaseTime))
					{
						_isDhcpServerActive = true;
						SetTextOfToolStripStatusLabel(Strings.IdWaitForDevicesToBeFoundViaDhcpThenSelectDeviceAndAssignIpAddressWithChangeF2, Color.Red, true, 270);
						UpdateDhcpButton();
						log.Debug("DHCP Server started");
					}
					else
					{
						ShowErrorMessages(this, new List<string> { Strings.IdOneOrBothAlreadyRunning });
					}
				}
			}
			else
			{
				_dhcpServer.Stop();
				_isDhcpServerActive = false;
				UpdateStatusLabel();
				UpdateDhcpButton();
				log.Debug("DHCP Server stopped");
			}
			CheckButtons();
		}

		/// <summary>
		/// Sends a legacy reset to every selected device after a single warning and confirmation.
		/// Each device whose reset was sent is re-added with its expected post-reset addresses and
		/// an empty name. Devices without legacy reset support, or whose DCP call fails, keep their
		/// entry. BeginUpdate and EndUpdate wrap the loop so the list redraws once.
		/// </summary>
		public void ButtonLegacyFactoryResetClick()
		{
			if (!CheckAndShowWarningMessageBox(_ipatDeviceManager.GetLegacyFactoryResetWarning(_macOfSelectedDevice)) || ShowMessageBoxWithYesNoQuestion(Strings.IdResetTheDeviceToFactorySettings) != DialogResult.Yes)
			{
				return;
			}
			_listView.BeginUpdate();
			foreach (PhysicalAddress macAddress in _macListOfSelectedDevices)
			{
				bool resetSent = false;
				IPAddress ipAddress = _ipatDeviceManager.GetIpAddress(macAddress);
				if (!_checkFunctionAvailability || _ipatDeviceManager.GetSupportsLegacyFactoryReset(macAddress))
				{
					if (_ipatDeviceManager.GetIsDcpDevice(macAddress))
					{
						resetSent = _dcpCommunication.FactoryReset(_ipatDeviceManager.GetNetworkAdapterIp(macAddress, isIbtpDevice: false, isDcpDevice: true), macAddress);
						log.Debug("Send factory reset via DCP to" + macAddress);
					}
					else if (_ipatDeviceManager.GetIsIbtpDevice(macAddress))
					{
						IPAddress networkAdapterIp = _ipatDeviceManager.GetNetworkAdapterIp(macAddress);
						_ibtpCommunicationManager.IbtpCommunications[networkAdapterIp].LegacyFactoryReset(macAddress, ipAddress);
						log.Debug("Send factory reset via IBTP to" + macAddress);
						resetSent = true;
					}
				}
				if (!resetSent)
				{
					continue;
				}
				IPAddress resetIpAddress;
				IPAddress subNetMask;
				IPAddress resetGateway;
				if (_ipatDeviceManager.GetIsDcpDevice(macAddress))
				{
					resetIpAddress = IPAddress.Parse("0.0.0.0");
					subNetMask = IPAddress.Parse("0.0.0.0");
				}
				else
				{
					resetIpAddress = IPAddress.Parse("192.168.1.254");
					subNetMask = IPAddress.Parse("255.255.255.0");
				}
				int? mode = _ipatDeviceManager.GetMode(macAddress);
				if (mode.GetValueOrDefault() <= 254 && mode > 0)
				{
					resetIpAddress = IPAddress.Parse("192.168.1." + ipAddress.GetAddressBytes()[3]);
				}
				resetGateway = IPAddress.Parse("0.0.0.0");
				IpatDevice ipatDevice = new IpatDevice();
				ipatDevice.Identifier = macAddress;
				ipatDevice.MacAddress = macAddress;
				ipatDevice.Name = "";
				ipatDevice.IpAddress = resetIpAddress;
				ipatDevice.SubNetMask = subNetMask;
				ipatDevice.Gateway = resetGateway;
				ipatDevice.IsDcpDevice = _ipatDeviceManager.GetIsDcpDevice(macAddress);
				_ipatDeviceManager.Add(ipatDevice);
			}
			_listView.EndUpdate();
		}

		/// <summary>
		/// A double click opens the device's web page when a web server address is known; otherwise
		/// it opens the edit dialog, but only if the Edit button is enabled.
		/// </summary>
		public void ListViewDoubleClick()
		{
			if (!string.IsNullOrEmpty(_webserverIpAddressString))
			{
				TryToLaunchWebserver(_webserverIpAddressString, _macOfSelectedDevice);
			}
			else if (ButtonEdit.Enabled)
			{
				ShowEditForm();
			}
		}

		/// <summary>
		/// Opens the page only when the device has no IP conflict and answers a ping. A conflict
		/// shows a warning, and a failed ping shows the not-reachable dialog. Otherwise the http
		/// URL is passed to Process.Start, which hands it to the system's default handler.
		/// </summary>
		private void TryToLaunchWebserver(string deviceIpAddressString, PhysicalAddress macOfDevice)
		{
			if (_ipatDeviceManager.GetHasIpConflict(macOfDevice))
			{
				System.Windows.Forms.MessageBox.Show(Strings.IdTheWebsiteOfTheDeviceCannotBeOpenedCurrentDeviceHasAnIpConflict, Strings.IdIpConflict, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else if (!PingHost(deviceIpAddressString))
			{
				log.Info("Ping to " + deviceIpAddressString + " failed.");
				using (DeviceNotReachableForm deviceNotReachableForm = new DeviceNotReachableForm(this)
				{
					StartPosition = FormStartPosition.CenterParent,
					ShowInTaskbar = false
				})
				{
					deviceNotReachableForm.ShowDialog(this);
				}
			}
			else
			{
				Process.Start("http://" + deviceIpAddressString);
			}
		}

		/// <summary>
		/// Returns true only on a successful reply within 700 ms. Timeouts and other statuses
		/// return false, and exceptions are logged and also return false. The Ping object is
		/// disposed in the finally block on every path.
		/// </summary>
		public bool PingHost(string nameOrAddress)
		{
			bool result = false;
			Ping ping = new Ping();
			try
			{
				PingReply pingReply = ping.Send(nameOrAddress, 700);
				if (pingReply != null)
				{
					result = pingReply.Status == IPStatus.Success;
				}
			}
			catch (Exception ex)
			{
				log.Warn("Ping failed");
				log.Warn(ex.ToString());
			}
			finally
			{
				ping.Dispose();
			}
			return result;
		}
	}
}
