namespace Brarivik.Argee.ProgramDownload
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.IO;
  using System.Linq;
  using System.Windows.Forms;
  using Brarivik.Argee.ProgramDownload.Properties;
  using Brarivik.Common.Logging;
  using Brarivik.Protocols.Mtxp;
  using Brarivik.Protocols.Tcp;

  /// <summary>
  /// The ARGEE program download tool: one row per device, and a download of the chosen program (or
  /// of the empty one, which deletes the program) to every row over MTXP.
  /// </summary>
  public class ProgramDownloadForm : Form
  {
    private const int MtxpPort = 58553;
    private static readonly ILog log = LogManager.GetLogger(typeof(ProgramDownloadForm));
    private readonly DownloadMode _downloadMode;
    private readonly DataGridView _dataGridView = new DataGridView();
    private readonly Button _buttonStart = new Button();

    /// <summary>
    /// Initializes a new instance of the <see cref="ProgramDownloadForm" /> class.
    /// </summary>
    /// <param name="argeeDevices">The devices, shown in the order of their IP addresses.</param>
    /// <param name="downloadMode">What the button writes into the devices.</param>
    public ProgramDownloadForm(IEnumerable<ArgeeDevice> argeeDevices, DownloadMode downloadMode)
    {
      _downloadMode = downloadMode;
      ArgeeDevices = argeeDevices.OrderBy(x => x.IpAddress).ToList();
      foreach (ArgeeDevice argeeDevice in ArgeeDevices)
      {
        // The download runs in the order of the rows.
        argeeDevice.OrderNumber = ArgeeDevices.IndexOf(argeeDevice) + 1;
        argeeDevice.DeviceStatus = ArgeeDevice.DeviceStatusEnum.Ready;
        // ArgeeDevice leaves the login image to its host.
        argeeDevice.LoginValidImage = argeeDevice.LoginValid ? Resources.Checkmark_16_Green : Resources.X_16_Red;
      }

      Text = "ARGEE program download";
      ClientSize = new Size(760, 260);
      _dataGridView.Dock = DockStyle.Fill;
      _dataGridView.AllowUserToAddRows = false;
      _dataGridView.ReadOnly = true;
      _dataGridView.RowHeadersVisible = false;
      _dataGridView.BackgroundColor = SystemColors.Window;
      _dataGridView.AutoGenerateColumns = false;
      AddColumn(new DataGridViewTextBoxColumn(), "OrderNumber", "Order", 50);
      AddColumn(new DataGridViewTextBoxColumn(), "IpAddress", "IP address", 110);
      AddColumn(new DataGridViewTextBoxColumn(), "DeviceType", "Device type", 130);
      AddColumn(new DataGridViewTextBoxColumn(), "ArgeeKernelVersion", "Kernel version", 100);
      AddColumn(new DataGridViewImageColumn(), "LoginValidImage", "Login", 50);
      AddColumn(new DataGridViewImageColumn(), "DeviceStatusImage", "Status", 50);
      AddColumn(new DataGridViewTextBoxColumn(), "StatusMessage", "Message", 250).AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      _dataGridView.DataSource = ArgeeDevices;

      _buttonStart.Text = _downloadMode == DownloadMode.SelectedFile ? "Load program..." : "Delete program";
      _buttonStart.Dock = DockStyle.Bottom;
      _buttonStart.Click += ButtonStart_Click;
      Controls.Add(_dataGridView);
      Controls.Add(_buttonStart);
    }

    /// <summary>
    /// Gets the rows of the tool.
    /// </summary>
    public List<ArgeeDevice> ArgeeDevices { get; }

    /// <summary>
    /// Downloads the program file to every row; each row ends Successful or Failed.
    /// </summary>
    /// <param name="fileName">The program file, or null for the empty program.</param>
    public void Download(string fileName)
    {
      byte[] program = fileName == null ? new byte[0] : File.ReadAllBytes(fileName);
      foreach (ArgeeDevice argeeDevice in ArgeeDevices)
      {
        argeeDevice.DeviceStatus = ArgeeDevice.DeviceStatusEnum.Working;
        argeeDevice.StatusMessage = string.Empty;
        _dataGridView.Refresh();

        string failure = DownloadProgram(argeeDevice, program);
        argeeDevice.DeviceStatus = failure == null ? ArgeeDevice.DeviceStatusEnum.Successful : ArgeeDevice.DeviceStatusEnum.Failed;
        argeeDevice.StatusMessage = failure ?? (program.Length == 0 ? "The program was deleted." : "The program was downloaded.");
        log.Info("ARGEE program download to " + argeeDevice.IpAddress + ": " + argeeDevice.StatusMessage);
        _dataGridView.Refresh();
      }
    }

    /// <summary>
    /// Returns null when the device took the program, else why it did not.
    /// </summary>
    private static string DownloadProgram(ArgeeDevice argeeDevice, byte[] program)
    {
      using (TcpCommunication tcpCommunication = new TcpCommunication())
      {
        if (!tcpCommunication.Connect(argeeDevice.IpAddress, MtxpPort))
        {
          return "The device did not answer.";
        }

        using (MtxpCommunication mtxpCommunication = new MtxpCommunication(tcpCommunication))
        {
          bool downloaded = new MtxpFirmwareDownload(mtxpCommunication).DownloadArgeeProgram(program);
          tcpCommunication.Disconnect();
          return downloaded ? null : "The device refused the program.";
        }
      }
    }

    private DataGridViewColumn AddColumn(DataGridViewColumn column, string propertyName, string headerText, int width)
    {
      column.DataPropertyName = propertyName;
      column.HeaderText = headerText;
      column.Width = width;
      _dataGridView.Columns.Add(column);
      return column;
    }

    private void ButtonStart_Click(object sender, EventArgs e)
    {
      if (_downloadMode == DownloadMode.EmptyProgramFile)
      {
        Download(null);
        return;
      }

      using (OpenFileDialog openFileDialog = new OpenFileDialog())
      {
        if (openFileDialog.ShowDialog(this) == DialogResult.OK)
        {
          Download(openFileDialog.FileName);
        }
      }
    }
  }
}
