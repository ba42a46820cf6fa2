/*
 * Logs debug messages through log4net and keeps the data folder under which the log folder is
 * made.
 */
namespace ralrofen.services
{
  using System.IO;
  using log4net;

  public class LoggingService : ILoggingService
  {
    private static readonly ILog Logger = LogManager.GetLogger(typeof(LoggingService));

    private readonly string _dataFolder;

    public LoggingService(string dataFolder)
    {
      _dataFolder = dataFolder;
    }

    public void Debug(string message)
    {
      Logger.Debug(message);
    }

    public string GetLogFolderPath()
    {
      // CreateDirectory leaves an existing Logs folder as it is and returns it either way, so
      // every call gives its full path, for example D:\data\Logs.
      return Directory.CreateDirectory(Path.Combine(_dataFolder, "Logs")).FullName;
    }
  }
}
