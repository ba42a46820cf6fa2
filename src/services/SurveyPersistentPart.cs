namespace ralrofen.services
{
  using System.IO;

  /// <summary>
  /// A temporary or stored part: one file. Dispose deletes the file if it is still there.
  /// </summary>
  public class SurveyPersistentPart : ISurveyPersistentPart
  {
    private readonly string _path;

    public SurveyPersistentPart(string path)
    {
      _path = path;
    }

    public string Filename
    {
      get { return Path.GetFileName(_path); }
    }

    public string CurrentAppSpecificFullPath
    {
      get { return _path; }
    }

    public string AbsolutePath
    {
      get { return Path.Combine(Path.GetDirectoryName(_path), Path.GetFileNameWithoutExtension(_path)); }
    }

    public void MoveTempFile(string path)
    {
      File.Move(path, _path);
    }

    public void Dispose()
    {
      if (File.Exists(_path))
      {
        File.Delete(_path);
      }
    }
  }
}
