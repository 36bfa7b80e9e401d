/*
 * Shows discovered devices as rows in the form's ListView, one row per MAC address. Each row is
 * built from a ViewDevice. SetupColumns fixes each column's key, header text id and Id, and the
 * rest of the code reads and writes cells by that Id. Device updates can arrive on other threads;
 * they are marshalled onto the UI thread before any row is found by its MAC text, then updated or
 * appended, and each row's Tag keeps its ViewDevice. Column sorting, selection tracking, column
 * hiding for simple and expert mode, and clipboard text all read from this same list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Brarivik.Common.Logging;

namespace Brarivik.ServiceTool
{
    public partial class ServiceToolUi : Form
    {
        /// <summary>
        /// Takes the device to add, matching the signature of a callback used to add a device row.
        /// </summary>
        public delegate void AddDeviceToListViewDelegateCallback(IpatDevice currentDevice);
        private static readonly string _applicationName = Strings.IdApplicationName;
        private static readonly ILog log = LogManager.GetLogger(typeof(ServiceToolUi));
        /// <summary>
        /// Updated only when the pointer rests over a cell whose Tag holds text, so moves over
        /// plain cells leave the stored position unchanged.
        /// </summary>
        private Point LastMousePos { get; set; }

        /// <summary>
        /// Values are explicit from 0 to 5; NotSet is 0, so a field of this type that is never
        /// assigned reads as NotSet.
        /// </summary>
        private enum CheckDeviceForActiveProtocolsResultEnum
        {
            NotSet = 0,
            HasActiveProtocols = 1,
            NoActiveProtocols = 2,
            Failure = 3,
            NoAnswer = 4,
            NotPossibleToReadOutInformation = 5
        }

        /// <summary>
        /// Each Id must equal the column's position: columns are created by enumerating _columns,
        /// and every later lookup uses Id as the index into _listView.Columns and into a row's
        /// SubItems. Ids therefore run 0 to 13 in insertion order, and a new column needs the next
        /// Id appended at the end.
        /// </summary>
        private void SetupColumns()
        {

            _columns.Add("nr", new ColumnDefinition { Id = 0, Key = "nr", TextId = "IdNo", TextWidth = 40 });
            _columns.Add("mac", new ColumnDefinition { Id = 1, Key = "mac", TextId = "IdMacAddress", TextWidth = GetTextWidth("AA:AA:AA:AA:AA:AA") });
            _columns.Add("name", new ColumnDefinition { Id = 2, Key = "name", TextId = "IdStationName", TextWidth = GetTextWidth("Station name") });
            _columns.Add("ip", new ColumnDefinition { Id = 3, Key = "ip", TextId = "IdIpAddress", TextWidth = GetTextWidth("55.55.55.55") });
            _columns.Add("subnetmask", new ColumnDefinition { Id = 4, Key = "subnetmask", TextId = "IdNetmask", TextWidth = GetTextWidth("55.55.55.55") });
            _columns.Add("gateway", new ColumnDefinition { Id = 5, Key = "gateway", TextId = "IdGateway", TextWidth = GetTextWidth("55.55.55.55") });
            _columns.Add("modus", new ColumnDefinition { Id = 6, Key = "modus", TextId = "IdMode", TextWidth = GetTextWidth("ROTARY") });
            _columns.Add("type", new ColumnDefinition { Id = 7, Key = "type", TextId = "IdDeviceType", TextWidth = GetTextWidth("DEVICE0000000") });
            _columns.Add("version", new ColumnDefinition { Id = 8, Key = "version", TextId = "IdFwVersion", TextWidth = GetTextWidth("55.55.55.55") });
            _columns.Add("adapter", new ColumnDefinition { Id = 9, Key = "adapter", TextId = "IdAdapter", TextWidth = GetTextWidth("55.55.55.55") });
            _columns.Add("argee", new ColumnDefinition { Id = 10, Key = "argee", TextId = "IdBusinessLogic", TextWidth = GetTextWidth("Business logic") });
            _columns.Add("argeeKernelVersion", new ColumnDefinition { Id = 11, Key = "argeeKernelVersion", TextId = "IdKernelVersion", TextWidth = GetTextWidth("Kernel version") });
            _columns.Add("beep", new ColumnDefinition { Id = 12, Key = "beep", TextId = "IdBeep", TextWidth = GetTextWidth("BEEP") });
            _columns.Add("protocol", new ColumnDefinition { Id = 13, Key = "protocol", TextId = "IdProtocol", TextWidth = GetTextWidth("Protocol") });

        }

        /// <summary>
        /// Order matters: columns are created before their header texts are set, and visibility is
        /// applied last because ShowExpertColumns finds headers by their localized text.
        /// </summary>
        private void InitializeListView()
        {

            _listViewColumnSorter = new ListViewColumnSorter();
            _listView.ListViewItemSorter = _listViewColumnSorter;
            _listView.MouseMove += _listView_MouseMove;
            _listView.ColumnWidthChanging += _listView_ColumnWidthChanging;

            // No column has index 99, so at start no column counts as the sort column and no
            // header gets the extra sort-arrow width.
            _listViewColumnSorter.SortColumn = 99;
            _listView.SmallImageList = ImageList1;
            _listView.LargeImageList = ImageList1;
            _listView.StateImageList = ImageList1;

            for (var i = 0; i <= _listView.Columns.Count - 1; i++)
            {
                _listView.Columns[i].ImageKey = "";
            }
            // Adds one empty status item.
            StatusBar.Items.Add("");
            CreateListViewColumnsWithHeadings();
            UpdateListViewColumnsLanguage();
            UpdateDropDownColumnsLanguage();

            UpdateColumnVisibility(_expertMode);
        }

        /// <summary>
        /// HiddenColumns is a comma-separated list of column indices. If it were "4,5", dragging
        /// the border of column 4 or 5 is cancelled and the width stays as it is, so hidden columns
        /// keep width 0.
        /// </summary>
        private void _listView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            if (Properties.Settings.Default.HiddenColumns.Split(',').ToList().Contains(e.ColumnIndex.ToString()))
            {
                e.NewWidth = _listView.Columns[e.ColumnIndex].Width;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Leaves early if the pointer has not moved, and also when the cell under it has no Tag
        /// text. Only the IP cell of a device with an invalid or conflicting address carries Tag
        /// text.
        /// </summary>
        private void _listView_MouseMove(object sender, MouseEventArgs e)
        {
            if (LastMousePos == e.Location)
            {
                return;
            }

            var item = _listView.GetItemAt(e.X, e.Y);
            if (item != null)
            {
                var subItem = item.GetSubItemAt(e.X, e.Y);
                if (string.IsNullOrEmpty(subItem.Tag?.ToString()))
                {
                    return;
                }

                LastMousePos = e.Location;
            }
        }

        /// <summary>
        /// Each header's Tag holds its ColumnDefinition, and the column name is the dictionary key.
        /// </summary>
        private void CreateListViewColumnsWithHeadings()
        {

            foreach (var column in _columns)
            {
                _listView.Columns.Add(column.Key, column.Value.TextWidth, HorizontalAlignment.Left).Tag = column.Value;
            }
        }

        /// <summary>
        /// Sets each header from the Strings resources in the current UI culture, indexing Columns
        /// by Id, so it must run after the columns exist.
        /// </summary>
        private void UpdateListViewColumnsLanguage()
        {
            foreach (var column in _columns)

            {
                var columnText = Strings.ResourceManager.GetString(column.Value.TextId);
                _listView.Columns[column.Value.Id].Text = columnText;
            }


        }

        private void UpdateDropDownColumnsLanguage()
        {
        }

        /// <summary>
        /// Adds the Width of every column, including hidden columns whose width is 0.
        /// </summary>
        private int WidthOfAllListViewColumns(ListView listview)
        {
            var sum = 0;
            for (var i = 0; i <= _listView.Columns.Count - 1; i++)
            {
                sum += listview.Columns[i].Width;
            }

            return sum;
        }

        /// <summary>
        /// While not shutting down, a call from a worker thread re-enters itself through Invoke, so
        /// the loop below only ever runs on the UI thread.
        /// </summary>
        private void UpdateAllListViewItems()
        {
            // Marshals onto the UI thread; during shutdown a call from another thread is dropped.
            if (_ipatIsShuttingDown && InvokeRequired)
                return;
            if (!_ipatIsShuttingDown && InvokeRequired)
            {
                Invoke((MethodInvoker)(() =>
                {
                    UpdateAllListViewItems();
                }));
                return;
            }

            // Set the thread UI culture to the selected language (for the Strings texts)
            SetThreadCultureToCurrent();

            // Loop through all existing ListView items and update it.
            foreach (ListViewItem listViewItem in _listView.Items)
            {
                // The MAC cell is shown with colons, but PhysicalAddress.Parse reads
                // dash-separated hex here, so "AA:BB:CC:DD:EE:FF" becomes "AA-BB-CC-DD-EE-FF". A
                // row whose text fails to parse is logged and left unchanged.
                var macString = listViewItem.SubItems[_columns["mac"].Id].Text.Replace(":", "-");
                System.Net.NetworkInformation.PhysicalAddress mac = null;

                try
                {
                    mac = System.Net.NetworkInformation.PhysicalAddress.Parse(macString);
                }
                catch
                {
                    log.Error("Parsing '" + macString + "' failed.");
                }

                if (mac != null)
                {
                    // The row is rebuilt from the device manager's current ViewDevice for that
                    // MAC, so changes made outside the list appear after this refresh.
                    ConvertViewDeviceIntoListViewItem(_ipatDeviceManager.GetViewDevice(mac), listViewItem);
                }
            }
        }

        /// <summary>
        /// Finds the row whose MAC text equals the device's MacAddress and rebuilds it; if no row
        /// matches, it appends a new one. Worker-thread callers are sent to the UI thread.
        /// </summary>
        internal void UpdateListViewWithViewDevice(ViewDevice viewDevice)
        {
            if (InvokeRequired)
            {
                try
                {
                    if (this != null)
                    {
                        this.Invoke(new MethodInvoker((() =>
                        {
                            // Shutdown is checked again here because it may have started between
                            // queuing the call and running it on the UI thread.
                            if (!_ipatIsShuttingDown && this != null && viewDevice != null)
                            {
                                UpdateListViewWithViewDevice(viewDevice);
                            }
                        })));
                    }
                }
                catch (ObjectDisposedException err)
                {
                    log.Error("ObjectDisposedException found");
                    log.Error(err.ToString());
                }
            }
            else
            {

                // Set the thread UI culture to the selected language (for the Strings texts)
                SetThreadCultureToCurrent();

                // Builds one debug line and writes "NULL" for any missing address field, so log
                // lines keep the same layout for every device.
                var debug = "UpdateListViewWithViewDevice: MAC = ";
                debug += viewDevice.MacAddress;
                debug += ", IP = ";
                if(viewDevice.IpAddress != null)
                {
                    debug += viewDevice.IpAddress;
                }
                else
                {
                    debug += "NULL";
                }

                debug += ", Subnetmask = ";
                if (viewDevice.SubNetMask != null)
                {
                    debug += viewDevice.SubNetMask;
                }
                else
                {
                    debug += "NULL";
                }

                debug += ", Gateway = ";
                if (viewDevice.Gateway != null)
                {
                    debug += viewDevice.Gateway;
                }
                else
                {
                    debug += "NULL";
                }

                log.Debug(debug);

                // Loop through all existing ListView items
                var deviceAlreadyExistsInListView = false;
                // Placeholder only; it is replaced whenever a matching row is found, and the flag
                // decides which branch uses it.
                var currentListViewItem = new ListViewItem();

                foreach (ListViewItem listViewItem in _listView.Items)
                {
                    // Matching is exact text comparison, so the MAC must have the same format and
                    // case as the text written into the cell.
                    if (listViewItem.SubItems[_columns["mac"].Id].Text == viewDevice.MacAddress) // MAC_Address column
                    {
                        currentListViewItem = listViewItem;
                        deviceAlreadyExistsInListView = true;
                        break;
                    }

                }

                if (deviceAlreadyExistsInListView)
                {
                    ConvertViewDeviceIntoListViewItem(viewDevice, currentListViewItem);
                }

                else
                {
                    // The new item still has an empty first cell when it is converted, so it gets
                    // number Items.Count + 1 before it is added; with 3 rows already shown it
                    // becomes 4.
                    var addItem = new ListViewItem {Tag = viewDevice};
                    ConvertViewDeviceIntoListViewItem(viewDevice, addItem);
                    _listView.Items.Add(addItem);
                }

                // The status label is refreshed only while the DHCP server is not active.
                if (!_isDhcpServerActive)
                {
                    UpdateStatusLabel();
                }
            }
        }

        /// <summary>
        /// Rebuilds every cell of the row from the device while keeping its existing row number.
        /// Cells are written in Id order so that each cell's index matches its column Id.
        /// </summary>
        internal void ConvertViewDeviceIntoListViewItem(ViewDevice currentViewDevice, ListViewItem listViewItem)
        {

            // Keeps the row's current number. An empty cell, which is what a new row has, falls
            // back to one past the row count, and text that does not convert is logged and also
            // falls back.
            var deviceNrText = listViewItem.SubItems[_columns["nr"].Id].Text;
            var deviceNr = _listView.Items.Count + 1;
            if (deviceNrText != "")
            {
                try
                {
                    deviceNr = Convert.ToInt16(deviceNrText);
                }
                catch
                {
                    log.Error("Failed to convert DeviceNr from column nr");
                }
            }

            // All cells are dropped and rebuilt below. Turning off the item style lets each cell
            // keep its own colors and font.
            listViewItem.SubItems.Clear();
            listViewItem.UseItemStyleForSubItems = false;

            ListViewItem.ListViewSubItem sub;
            // The IP cell is drawn in blue and underlined, like a link; a click on it is read by
            // LvMouseClick.
            var underlinedFont = new Font(_listView.Font.FontFamily, _listView.Font.Size, FontStyle.Underline);

            // The icon key picks an entry from ImageList1; an empty key shows no icon for other
            // devices.
            if (currentViewDevice.IsBrarivikDevice)
            {
                listViewItem.ImageKey = "Zenleto.ico";
            }
            else
            {
                listViewItem.ImageKey = "";
            }

            // make sure to always set one attribute for all subitems
            // if column visibilty is changed, some cells on the screen might be hidden
            // if no value is set for the subitem, it is not possible to read it and will cause an exception
            for (var i = 0; i <= (_columns.Count); i++)
            {
                if (i == _columns["nr"].Id)
                {
                    listViewItem.SubItems[i].Text = deviceNr.ToString();
                }
                else if (i == _columns["mac"].Id)
                {
                    sub = listViewItem.SubItems.Add(currentViewDevice.MacAddress);
                    // A device that shares its MAC with another is marked with an orange-red cell.
                    sub.BackColor = currentViewDevice.HasMacConflict ? Color.OrangeRed : Color.White;
                }
                else if (i == _columns["name"].Id)
                    listViewItem.SubItems.Add(currentViewDevice.Name);
                else if (i == _columns["ip"].Id)
                {
                    sub = listViewItem.SubItems.Add(currentViewDevice.IpAddress);
                    sub.ForeColor = Color.Blue;
                    sub.Font = underlinedFont;
                    // An invalid address outranks a conflict. Either one drops the link look and
                    // puts an explanation text in Tag, and that Tag text is what
                    // _listView_MouseMove reacts to.
                    if (currentViewDevice.HasInvalidIpAddress)
                    {
                        sub.BackColor = Color.OrangeRed;
                        sub.ForeColor = Color.Black;
                        sub.Font = new Font(_listView.Font.FontFamily, _listView.Font.Size);
                        sub.Tag = Strings.IdInvalidIpAddressNonOfAvailableCommunicationProtocolsProvidesLegalIpAddressForThisDevice;
                    }
                    else if (currentViewDevice.HasIpConflict)
                    {
                        sub.BackColor = Color.OrangeRed;
                        sub.ForeColor = Color.Black;
                        sub.Font = new Font(_listView.Font.FontFamily, _listView.Font.Size);
                        sub.Tag = Strings.IdConflictedIpAddressesMultipleDevicesHaveTheSameAddress;
                    }
                    else
                    {
                        sub.BackColor = Color.White;
                    }
                }
                else if (i == _columns["subnetmask"].Id)
                    listViewItem.SubItems.Add(currentViewDevice.SubNetMask);
                else if (i == _columns["gateway"].Id)
                    listViewItem.SubItems.Add(currentViewDevice.Gateway);
                else if (i == _columns["modus"].Id)
                    listViewItem.SubItems.Add(currentViewDevice.Modus);
                else if (i == _columns["type"].Id)
                    listViewItem.SubItems.Add(currentViewDevice.Type);
                else if (i == _columns["version"].Id)
                    listViewItem.SubItems.Add(currentViewDevice.Version);
                else if (i == _columns["adapter"].Id)
                    listViewItem.SubItems.Add(currentViewDevice.NetworkAdapterIp);
                else if (i == _columns["argee"].Id)
                    listViewItem.SubItems.Add(currentViewDevice.Argee.LocalizedText);
                else if (i == _columns["argeeKernelVersion"].Id)
                    listViewItem.SubItems.Add(currentViewDevice.ArgeeKernelVersion?.ToString());
                else if (i == _columns["beep"].Id)
                    listViewItem.SubItems.Add(currentViewDevice.Beep.LocalizedText);
                else if (i == _columns["protocol"].Id)
                    listViewItem.SubItems.Add(currentViewDevice.Protocol);
            }
            // Tag holds the device so that UpdateArgeeColumnTexts and UpdateBeepColumnTexts can
            // rebuild localized texts without a new lookup.
            listViewItem.Tag = currentViewDevice;
        }

        /// <summary>
        /// Fits each column to its content and then adds padding. The first column, name, modus,
        /// version and protocol get minimum widths. For example, name content 50 wide becomes
        /// Max(70, 60) = 70, and content 100 wide becomes 110.
        /// </summary>
        public void ResizeListViewColumns()
        {
            // No BeginUpdate here: under Mono an auto-resized width reads -1 until the list is laid out.
            // Loop thru all columns
            for (var i = 0; i <= _listView.Columns.Count - 1; i++)
            {
                // set dhe new width of the column
                // set the correct with of the header
                if (_expertMode || i != _columns["argee"].Id)
                {
                    _listView.AutoResizeColumn(i, ColumnHeaderAutoResizeStyle.ColumnContent);
                }

                if (_expertMode || i != _columns["beep"].Id)
                {
                    _listView.AutoResizeColumn(i, ColumnHeaderAutoResizeStyle.ColumnContent);
                }
                
                // place correct width, so everything is displayed correct later on


                if (i == 0)
                {
                    _listView.Columns[i].Width = Math.Max(30, _listView.Columns[i].Width + 10);
                }
                else if (i == _columns["name"].Id)
                {
                    _listView.Columns[i].Width = Math.Max(70, _listView.Columns[i].Width + 10);
                }
                else if (i == _columns["modus"].Id)
                {
                    _listView.Columns[i].Width = Math.Max(50, _listView.Columns[i].Width + 10);
                }
                else if (i == _columns["version"].Id)
                {
                    _listView.Columns[i].Width = Math.Max(50, _listView.Columns[i].Width + 10);
                }
                else if (i == _columns["protocol"].Id)
                {
                    _listView.Columns[i].Width = Math.Max(60, _listView.Columns[i].Width + 10);
                }
                else
                {
                    _listView.Columns[i].Width += 10;
                }

                // The sorted column gets 20 more pixels so its arrow icon does not cut off the
                // header text.
                if (i == _listViewColumnSorter.SortColumn)
                {
                    _listView.Columns[i].Width += 20;
                }

                // Runs after each column's resize so that columns hidden by mode or by
                // HiddenColumns are set back to width 0 at once.
                UpdateColumnVisibility(_expertMode);
            }
        }

        private void ListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            LvColumnClick(e);
        }
        /// <summary>
        /// Does nothing while a scan is running. Clicking the sorted column flips its direction;
        /// clicking another column makes it the sort column in ascending order.
        /// </summary>
        public void LvColumnClick(ColumnClickEventArgs e)
        {
            if (!_isScanning)
            {
                // Determine if clicked column is already the column that is being sorted.
                if (e.Column == _listViewColumnSorter.SortColumn)
                {
                    // Reverse the current sort direction for this column (so it also change the ImageIndex for the arrow)
                    if (_listViewColumnSorter.Order == SortOrder.Ascending)
                        _listViewColumnSorter.Order = SortOrder.Descending;
                    else
                        _listViewColumnSorter.Order = SortOrder.Ascending;
                }
                else
                {
                    // Set the column number that is to be sorted; start by sorting it in ascending order ( so the Up Arrow appears first when sorting ).
                    _listViewColumnSorter.SortColumn = e.Column;
                    _listViewColumnSorter.Order = SortOrder.Ascending;
                }

                // Clear the column sorting arrows
                foreach (ColumnHeader header in _listView.Columns)
                {
                    header.ImageKey = null;
                    header.TextAlign = HorizontalAlignment.Left;
                }

                _listView.Columns[e.Column].ImageKey = _listViewColumnSorter.Order == SortOrder.Ascending ? "upBlack.ico" : "downBlack.ico"; // Up Arrow : Down Arrows
                
                // perform the sort with these new sort options.
                _listView.Sort();

                for (var i = 0; i <= _listView.Columns.Count - 1; i++)
                {
                    log.Debug("ListView.Columns[" + i + "].ImageIndex = " + _listView.Columns[i].ImageIndex);
                }

                log.Debug("");

            }
        }

        private void ListView_DoubleClick(object sender, System.EventArgs e)
        {
            ListViewDoubleClick();
        }

        private void ListView_MouseClick(object sender, MouseEventArgs e)
        {
            LvMouseClick(e);
        }
        /// <summary>
        /// Finds the clicked column by walking the columns in display order and subtracting each
        /// width from the click x until it reaches 0 or less. With widths 40, 120 and 90, a click
        /// at x = 150 leaves 110 and then -10, so the second shown column is chosen. A click past
        /// every column leaves iCurrentColumn at 0.
        /// </summary>
        public void LvMouseClick(MouseEventArgs e)
        {

            // get the column number at the time of mouse click
            var iCurrentColumn = 0;
            var currentColumns = GetListViewColumnsInDisplayOrder(_listView); // sorts column according to display order
            var x = e.X;

            for (var i = 0; i <= currentColumns.Count - 1; i++)
            {
                x -= currentColumns[i].Width;
                if (x <= 0)
                {
                    iCurrentColumn = currentColumns[i].Index;
                    break;
                }
            }
            // Cleared on every click, so only a click on an IP cell leaves an address for the
            // webpage call.
            _webserverIpAddressString = "";

            // save the IP address in the webserverIP private variable when a click on the IP address has taken place
            if (iCurrentColumn == _columns["ip"].Id)  // check if the column which was clicked was the Device IP Address column
            {
                _webserverIpAddressString = _listView.HitTest(e.Location).SubItem.Text; // save the ip address for use later on when calling the device webpage from the service tool
                if (_webserverIpAddressString == "0.0.0.0") // when no ip address is set, assume that it is an own device with default ip
                {
                    if (_ipatDeviceManager.GetIsBrarivikDevice(_macOfSelectedDevice))
                    {
                        _webserverIpAddressString = "192.168.1.254";
                    }
                }



            }
        }

        /// <summary>
        /// For each display position from 0 up, it searches all columns for the one with that
        /// DisplayIndex. Dragging headers changes DisplayIndex but not Index, so click x positions
        /// must use this order.
        /// </summary>
        public List<ColumnHeader> GetListViewColumnsInDisplayOrder(ListView lvw)
        {
            // creates a list with the column headers where the order is sorted in the same order as the display order of the columns
            var currentColumns = new List<ColumnHeader>();

            // loop thru all columns based on display index start with New display Index 0 up to the last column display index (number of columns - 1)
            for (var i = 0; i <= lvw.Columns.Count - 1; i++)
            {
                // loop thru all the existing columns and check if the display index matches the one in sort order
                for (var j = 0; j <= lvw.Columns.Count - 1; j++)
                {
                    if (lvw.Columns[j].DisplayIndex == i)
                    {
                        currentColumns.Add(lvw.Columns[j]);
                        break;
                    }
                }
            }

            return currentColumns;
        }

        private void ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            LvSelectedIndexChanged();
        }
        /// <summary>
        /// Runs only when at least one row is selected. It rebuilds the list of selected MACs from
        /// the cell texts. A single selection also sets _macOfSelectedDevice; two or more clear it,
        /// so actions for one device cannot apply to a multi-row selection.
        /// </summary>
        public void LvSelectedIndexChanged()
        {
            if (_listView.SelectedItems.Count > 0)
            {
                _macListOfSelectedDevices.Clear();

                foreach (ListViewItem item in _listView.SelectedItems)
                {
                    // Cells that fail to parse are logged and left out, so the list can hold fewer
                    // MACs than there are selected rows.
                    var macString = item.SubItems[_columns["mac"].Id].Text.Replace(":", "-");
                    System.Net.NetworkInformation.PhysicalAddress mac = null;

                    try
                    {
                        mac = System.Net.NetworkInformation.PhysicalAddress.Parse(macString);
                    }
                    catch
                    {
                        log.Warn("Could not convert '" + macString + "' to a PhysicalAddress");
                    }

                    if (mac != null)
                    {
                        _macListOfSelectedDevices.Add(_ipatDeviceManager.GetMacAddress(mac));
                    }
                }

                if (_listView.SelectedItems.Count == 1)
                {
                    System.Net.NetworkInformation.PhysicalAddress mac = null;
                    var macString = this._listView.SelectedItems[0].SubItems[_columns["mac"].Id].Text.Replace(":", "-");

                    try
                    {
                        mac = System.Net.NetworkInformation.PhysicalAddress.Parse(macString);
                    }
                    catch
                    {
                        log.Warn("Could not convert '" + macString + "' to a PhysicalAddress");
                    }

                    if (mac != null)
                    {
                        _macOfSelectedDevice = _ipatDeviceManager.GetMacAddress(mac);
                    }
                }
                else if (_listView.SelectedItems.Count > 1)
                {
                    _macOfSelectedDevice = null;
                }

                // The check runs on its own thread, so the UI does not wait on the device. It is
                // started only when the setting is on and the device manager does not yet report
                // support.
                if (_macOfSelectedDevice != null && Properties.Settings.Default.EthernetIpFeaturesActive && !_ipatDeviceManager.GetSupportsEthernetIpConfiguration(_macOfSelectedDevice))
                {
                    // Copied into a local so the thread checks the device that was selected now,
                    // even if the field changes before the thread runs.
                    var macOfCheckedDevice = _macOfSelectedDevice;
                    var checkIfDeviceSupportsEip = new Thread(() =>
                    {
                        CheckIfDeviceSupportsEthernetIpConfiguration(macOfCheckedDevice);
                    });

                    checkIfDeviceSupportsEip.Start();
                }

                CheckButtons();
            }

            // this function will also change the user role if the selected items are not of same user role
            if (_expertMode)
            {
                if (!AllSelectedDevicesAreOwnDevices || !AllSelectedDevicesAreLoggedIn)
                {
                    ChangeViewMode();
                }
            }
        }


        private void UpdateColumnVisibility(bool isExpertMode)
        {
            ShowExpertColumns(isExpertMode);
        }



        /// <summary>
        /// In simple mode, a fixed set of headers is hidden: beep, business logic, program version,
        /// kernel version and mode, found by their localized texts. If a text matches no header,
        /// that entry is null and changes nothing. In expert mode, HiddenColumns lists indices to
        /// hide; for example "4,5" hides subnetmask and gateway.
        /// </summary>
        private void ShowExpertColumns(bool isExpertMode)
        {
            var beepHeader = GetColumnHeader(_listView.Columns, Strings.IdBeep);
            var argeeHeader = GetColumnHeader(_listView.Columns, Strings.IdBusinessLogic);
            var argeeProgramVersionHeader = GetColumnHeader(_listView.Columns, Strings.IdProgramVersion);
            var argeeKernelVersionHeader = GetColumnHeader(_listView.Columns, Strings.IdKernelVersion);
            var modeHeader = GetColumnHeader(_listView.Columns, Strings.IdMode);
            var hiddenColumnIndices = Properties.Settings.Default.HiddenColumns.Split(',').ToList();
            var hiddenSimpleColumns = new List<ColumnHeader>
            {
                beepHeader,
                argeeHeader,
                argeeProgramVersionHeader,
                argeeKernelVersionHeader,
                modeHeader
            };

            var columnHeaders = _listView.Columns.OfType<ColumnHeader>();
            Debug.Assert(columnHeaders != null);

            // counter is the position in the Columns collection, not the display order, so
            // HiddenColumns indices keep meaning the same columns after headers are dragged.
            var counter = 0;
            foreach (var columnHeader in columnHeaders)
            {
                if (!isExpertMode)
                {
                    SetColumnVisibility(!hiddenSimpleColumns.Contains(columnHeader), columnHeader);
                }
                else
                {
                    SetColumnVisibility(!hiddenColumnIndices.Contains(counter.ToString()), columnHeader);
                }
                counter++;
            }
        }

        /// <summary>
        /// A shown column with a nonzero width keeps it. One at width 0 is fitted to its header and
        /// then padded, with at least 50; a header 30 wide becomes Max(50, 40) = 50. Hiding sets
        /// the width to 0.
        /// </summary>
        private void SetColumnVisibility(bool isVisible, ColumnHeader header)
        {
            if (header == null) { return; }

            if (isVisible)
            {
                if (header.Width != 0) { return; }
                header.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                header.Width = Math.Max(50, header.Width + 10);
            }
            else
            {
                header.Width = 0;
            }
        }

        /// <summary>
        /// Returns the first header whose text matches exactly, with case counting, or null. The
        /// search only works after the header texts are set to the current language.
        /// </summary>
        private ColumnHeader GetColumnHeader(ListView.ColumnHeaderCollection columns, string searchedText)
        {
            return columns.OfType<ColumnHeader>().FirstOrDefault(x => x.Text.Equals(searchedText));
        }







        /// <summary>
        /// Sorts again only when the sort column is ip, subnetmask, gateway, modus, business logic
        /// or beep. Any other sort column leaves the current row order as it is.
        /// </summary>
        private void SortListView()
        {
            if (_listViewColumnSorter.SortColumn == _columns["ip"].Id || _listViewColumnSorter.SortColumn == _columns["subnetmask"].Id || _listViewColumnSorter.SortColumn == _columns["gateway"].Id || _listViewColumnSorter.SortColumn == _columns["modus"].Id || _listViewColumnSorter.SortColumn == _columns["argee"].Id || _listViewColumnSorter.SortColumn == _columns["beep"].Id)
            {
                _listView.Sort();
            }
        }

        /// <summary>
        /// Each row becomes tab-separated text with a tab after its last cell, then a line break.
        /// Columns at width 0 are skipped, so hidden columns are not copied.
        /// </summary>
        private string GetAllRowsForClipboard()
        {
            var clipboardRows = new StringBuilder();
            var rowText = new StringBuilder();
            for (var i = 0; i <= (_listView.Items.Count - 1); i++)
            {
                for (var j = 0; j <= (_listView.Columns.Count - 1); j++)
                {
                    if (_listView.Columns[j].Width != 0)
                    {
                        rowText.Append(_listView.Items[i].SubItems[j].Text.Trim() + "\t");
                    }
                }

                clipboardRows.AppendLine(rowText.ToString());
                rowText.Clear();
            }

            return clipboardRows.ToString();
        }

        /// <summary>
        /// Unlike GetAllRowsForClipboard, this copies every column of each selected row, including
        /// hidden ones.
        /// </summary>
        private string GetSelectedRowForClipboard()
        {
            var clipboardRows = new StringBuilder();
            var rowText = new StringBuilder();
            for (var i = 0; i <= (_listView.Items.Count - 1); i++)
            {
                if (_listView.Items[i].Selected)
                {
                    for (var j = 0; j <= (_listView.Columns.Count - 1); j++)
                    {
                        rowText.Append(_listView.Items[i].SubItems[j].Text.Trim() + "\t");
                    }

                    clipboardRows.AppendLine(rowText.ToString());
                    rowText.Clear();
                }
            }

            return clipboardRows.ToString();
        }

        /// <summary>
        /// One selected row gives just its IP with no line break; several give one IP per line,
        /// each followed by a line break.
        /// </summary>
        private string GetIpsForClipboard()
        {
            var clipboardRows = new StringBuilder();

            foreach (ListViewItem item in _listView.SelectedItems)
            {
                clipboardRows.Append(item.SubItems[_columns["ip"].Id].Text);
                clipboardRows.Append(_listView.SelectedItems.Count > 1 ? Environment.NewLine : "");
            }

            return clipboardRows.ToString();
        }

        private string GetMacAddressesForClipboard()
        {
            var clipboardRows = "";

            foreach (ListViewItem item in _listView.SelectedItems)
            {
                clipboardRows += item.SubItems[_columns["mac"].Id].Text;
                clipboardRows += _listView.SelectedItems.Count > 1 ? Environment.NewLine : "";
            }

            return clipboardRows;
        }
        
        /// <summary>
        /// Rewrites only the business logic cells from each row's Tag, so a language change updates
        /// them without a rebuild. A row whose Tag is not a ViewDevice, or has no Argee, shows "-".
        /// </summary>
        private void UpdateArgeeColumnTexts()
        {
            foreach (ListViewItem resultItem in _listView.Items)
            {
                var viewObject = resultItem.Tag as ViewDevice;

                // update text based on status
                resultItem.SubItems[_columns["argee"].Id].Text =
                    viewObject?.Argee?.LocalizedText ?? "-";
            }

        }
        /// <summary>
        /// Same as the business logic refresh, for the beep cells. A row whose Tag is not a
        /// ViewDevice shows "-".
        /// </summary>
        private void UpdateBeepColumnTexts()
        {
            foreach (ListViewItem resultItem in _listView.Items)
            {
                var viewObject = resultItem.Tag as ViewDevice;

                // update text based on status
                resultItem.SubItems[_columns["beep"].Id].Text =
                    viewObject?.Beep.LocalizedText ?? "-";
            }

        }

    }

}
