/*
 * Names a capture device; Program builds one from the first command-line argument.
 */
namespace ralrofen.common
{
  using System;

  [Serializable()]
  public sealed class VideoInputDevice
  {
    public readonly string Name;

    public VideoInputDevice(string name)
    {
      Name = name;
    }
  }
}
