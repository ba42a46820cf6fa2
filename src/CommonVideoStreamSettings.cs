namespace ralrofen.input.video
{
  using System;
  using ralrofen.common;
  using ralrofen.common.MediaUtilities;
  using ralrofen.input.common;

  [Serializable()]
  public class CommonVideoStreamSettings : InputStreamSettingsBase, IInputStreamSettings
  {
    private string _streamName;

    public string StreamName
    {
      get { return _streamName; }
      set { _streamName = value; }
    }

    public VideoResolution ImageSize;
    public VideoInputDevice InputDevice;

    /// <summary>
    /// Always reports the same source, whatever settings are passed.
    /// </summary>
    public bool SourceEquals(IInputStreamSettings settings)
    {
      return true;
    }

    public IInputStreamSettings DeepCopy()
    {
      // Shallow copy: ImageSize and InputDevice are fields copied by value, so if they are
      // reference types the copy shares them.
      var settings = (CommonVideoStreamSettings)MemberwiseClone();

      return settings;
    }

    public IInputStreamFactory Factory
    {
      get { return new CommonVideoInputStreamFactory(); }
    }

    public string Name
    {
      get { return _streamName; }
    }

    public string Extension
    {
      // This extension names both the temporary file and the stored part.
      get { return "MP4"; }
    }

    #region IInputStreamSettings

    string IInputStreamSettings.ActorId
    {
      get { return ActorId; }
      set { ActorId = value; }
    }
    #endregion
  }
}
