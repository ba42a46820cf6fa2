/*
 * Serializable settings for one video stream, namely its device, resolution and name. Two settings
 * match by device name, and copies are shallow.
 */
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

    public bool SourceEquals(IInputStreamSettings settings)
    {
      var other = settings as CommonVideoStreamSettings;
      // A match needs both sides to have a device and an exact, case-sensitive name match. A null
      // device on either side gives false.
      return (null != other) && (null != InputDevice) && (null != other.InputDevice) && InputDevice.Name.Equals(other.InputDevice.Name);
    }

    public IInputStreamSettings DeepCopy()
    {
      // MemberwiseClone copies the fields one level deep, so reference-type fields are shared with
      // the original.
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
      get { return "MP4"; }
    }

    #region IInputStreamSettings

    /// <summary>
    /// The explicit implementation forwards to the base class's ActorId.
    /// </summary>
    string IInputStreamSettings.ActorId
    {
      get { return ActorId; }
      set { ActorId = value; }
    }
    #endregion
  }
}
