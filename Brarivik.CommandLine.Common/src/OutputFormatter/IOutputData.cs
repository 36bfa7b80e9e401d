namespace Brarivik.CommandLine.Common.OutputFormatter
{
    /// <summary>
    /// Marks an object whose readable properties are returned as command output
    /// </summary>
    public interface IOutputData
    {
    }
}
