namespace Brarivik.Argee.ProgramDownload
{
  /// <summary>
  /// What the download tool writes into the selected devices.
  /// </summary>
  public enum DownloadMode
  {
    /// <summary>
    /// A program file that the user selects.
    /// </summary>
    SelectedFile,

    /// <summary>
    /// An empty program, which replaces a running one.
    /// </summary>
    EmptyProgramFile,
  }
}
