/*
 * Serializable, read-only width and height; PresetHigh is one shared 1280 by 720 instance.
 */
namespace ralrofen.common
{
  using System;

  [Serializable()]
  public sealed class VideoResolution
  {
    public static readonly VideoResolution PresetHigh = new VideoResolution(1280, 720);

    public readonly int Width;
    public readonly int Height;

    public VideoResolution(int width, int height)
    {
      Width = width;
      Height = height;
    }
  }
}
