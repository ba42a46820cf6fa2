/*
 * Writes a part's parameter file as three Key=Value lines (the stream type tag, the file name
 * without extension, and Clock.Now), replacing any existing file, then logs the path; for
 * "seg1.par", Part is seg1.
 */
namespace ralrofen.input.video
{
  using System.IO;
  using ralrofen.common;
  using ralrofen.services;

  /// <summary>
  /// The parameter file stored beside each video segment.
  /// </summary>
  public static class VideoInputStreamPersistentPart
  {
    public static void StoreParameterFile(ILoggingService loggingService, string path)
    {
      File.WriteAllLines(path, new[]
      {
        "Type=" + WellKnownTags.VideoInputStream,
        "Part=" + Path.GetFileNameWithoutExtension(path),
        "Stored=" + Clock.Now
      });
      loggingService.Debug("Parameter file written: " + path);
    }
  }
}
