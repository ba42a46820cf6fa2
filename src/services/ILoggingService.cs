/*
 * Debug logging and a log folder, which LoggingService creates under its data folder.
 */
namespace ralrofen.services
{
  public interface ILoggingService
  {
    void Debug(string message);
    string GetLogFolderPath();
  }
}
