/*
 * Turns a survey, actor, stream and time stamp into a file path under one data folder, creating
 * folders as needed, and wraps it in a SurveyPersistentPart whose Dispose deletes the file.
 * Temporary files get unique names in a Temp subfolder.
 */
namespace ralrofen.services
{
  using System;
  using System.IO;
  using ralrofen.common;

  /// <summary>
  /// Stores survey parts as files under a data folder.
  /// </summary>
  public class PersistenceService : IPersistenceService
  {
    /// <summary>
    /// Passing "*" as the extension leaves the path with no extension, e.g. "cam_&lt;timestamp&gt;"
    /// rather than "cam_&lt;timestamp&gt;.avi".
    /// </summary>
    private const string MarkerExtension = "*";

    private readonly string _dataFolder;

    public PersistenceService(string dataFolder)
    {
      _dataFolder = dataFolder;
    }

    public string CreateTemporaryFile(string extension)
    {
      var folder = Directory.CreateDirectory(Path.Combine(_dataFolder, "Temp")).FullName;
      var path = Path.Combine(folder, Guid.NewGuid() + "." + extension);
      // Creates the empty file so the path exists; disposing the stream closes the handle so other
      // code can open the file.
      File.Create(path).Dispose();
      return path;
    }

    /// <summary>
    /// A part at data/survey/actor/stream_timestamp. A marker is written at once, with no extension.
    /// </summary>
    public ISurveyPersistentPart CreatePersistentInputPart(string surveyName, PersistentActor actor, string streamName,
      string extension, SurveyDataPersistenceMode mode, TimeStamp timeStamp)
    {
      var folder = Directory.CreateDirectory(Path.Combine(_dataFolder, surveyName, actor.Id)).FullName;
      var path = Path.Combine(folder, streamName + "_" + timeStamp);
      if (MarkerExtension != extension)
      {
        path += "." + extension;
      }
      // Only marker mode writes an empty file here; in other modes the path is left for the caller
      // to fill.
      if (SurveyDataPersistenceMode.Marker == mode)
      {
        File.Create(path).Dispose();
      }
      return new SurveyPersistentPart(path);
    }
  }
}
