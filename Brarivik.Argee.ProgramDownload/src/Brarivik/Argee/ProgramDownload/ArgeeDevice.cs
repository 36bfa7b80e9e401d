namespace Brarivik.Argee.ProgramDownload
{
  using System.Drawing;
  using Brarivik.Argee.ProgramDownload.Properties;
  using Version = System.Version;

  /// <summary>
  /// Argee Device.
  /// </summary>
  public class ArgeeDevice
  {
    private DeviceStatusEnum _deviceStatus;
    /// <summary>
    /// Defaults match the Initialized status and an unconfirmed login, so a new device shows a
    /// blank status icon and a red X for login.
    /// </summary>
    private Image _deviceStatusImage = Resources.Transparent_16;
    private Image _loginValidImage = Resources.X_16_Red;
    private string _statusMessage = string.Empty;
    /// <summary>
    /// -1 means no place in the download sequence has been assigned yet.
    /// </summary>
    private int _orderNumber = -1;
    private Version _argeeKernelVersion = Version.Parse("0.0.0.0");

    /// <summary>
    /// Status Enum.
    /// </summary>
    public enum DeviceStatusEnum
    {
      /// <summary>
      /// Initialized.
      /// </summary>
      Initialized,

      /// <summary>
      /// Ready.
      /// </summary>
      Ready,

      /// <summary>
      /// Ready, but with a warning.
      /// </summary>
      ReadyWithWarning,

      /// <summary>
      /// Working.
      /// </summary>
      Working,

      /// <summary>
      /// Successful.
      /// </summary>
      Successful,

      /// <summary>
      /// Warning.
      /// </summary>
      Warning,

      /// <summary>
      /// Failed.
      /// </summary>
      Failed,
    }

    /// <summary>
    /// Gets or sets the DeviceIp address.
    /// </summary>
    public ComparableIpAddress IpAddress { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the login attempt was valid or invalid.
    /// </summary>
    public bool LoginValid { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether a program download is possible or not (Device in RUN AND KernelVersion available).
    /// </summary>
    public bool IsProgramDownloadPossible { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether a program is already running on the device (PD-System already started) or not.
    /// </summary>
    public bool IsAProgramAlreadyRunning { get; set; }

    /// <summary>
    /// Gets or sets the DeviceStatus.
    /// </summary>
    public DeviceStatusEnum DeviceStatus
    {
      // Setting the status also swaps DeviceStatusImage, so the status and its icon stay matched
      // while the status is only set through this property.
      get
      {
        return _deviceStatus;
      }

      set
      {
        _deviceStatus = value;
        // Each status has its own icon; Failed shares the red X used for an invalid login.
        switch (_deviceStatus)
        {
          case DeviceStatusEnum.Initialized:
            DeviceStatusImage = Resources.Transparent_16;
            break;

          case DeviceStatusEnum.Ready:
            DeviceStatusImage = Resources.Ready_16;
            break;

          case DeviceStatusEnum.ReadyWithWarning:
            DeviceStatusImage = Resources.ReadyWithWarning_16;
            break;

          case DeviceStatusEnum.Working:
            DeviceStatusImage = Resources.Working_16;
            break;

          case DeviceStatusEnum.Successful:
            DeviceStatusImage = Resources.Checkmark_16_Green;
            break;

          case DeviceStatusEnum.Warning:
            DeviceStatusImage = Resources.Warning_16;
            break;

          case DeviceStatusEnum.Failed:
            DeviceStatusImage = Resources.X_16_Red;
            break;

          // Reached only for a value cast from outside the enum range, which then shows no icon.
          default:
            DeviceStatusImage = Resources.Transparent_16;
            break;
        }
      }
    }

    /// <summary>
    /// Gets or sets the Password.
    /// </summary>
    public string Password { get; set; }

    /// <summary>
    /// Gets or sets the LoginValidImage.
    /// </summary>
    public Image LoginValidImage {
      get { return _loginValidImage; }
      set { _loginValidImage = value; }
    }

    /// <summary>
    /// Gets or sets the Message.
    /// </summary>
    public string StatusMessage {
      get { return _statusMessage; }
      set { _statusMessage = value; }
    }

    /// <summary>
    /// Gets or sets the DeviceStatusImage.
    /// </summary>
    public Image DeviceStatusImage {
      get { return _deviceStatusImage; }
      set { _deviceStatusImage = value; }
    }

    /// <summary>
    /// Gets or sets the OrderNumber of the download sequence.
    /// </summary>
    public int OrderNumber {
      get { return _orderNumber; }
      set { _orderNumber = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the argee program on the device is possible to write or not.
    /// </summary>
    public bool ArgeeProgramWriteable
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the device type.
    /// </summary>
    public string DeviceType
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the ArgeeKernelVersion in Version format.
    /// </summary>
    public Version ArgeeKernelVersion {
      get { return _argeeKernelVersion; }
      set { _argeeKernelVersion = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the device has active protocols e.g. ModbusTCP, Profinet etc.
    /// </summary>
    public bool HasActiveProtocols {
      get; set;
    }
  }
}
