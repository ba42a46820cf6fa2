// Stand-in for DirectShow: the stand-in camera's filter and its capture pin's formats.
namespace DirectShowLib
{
  using System;
  using System.Drawing;
  using System.Runtime.InteropServices;

  public class StandInCamera : IBaseFilter, IAMStreamConfig
  {
    private const int Rgb = 0;
    private const int Yuy2 = 0x32595559;
    private const int I420 = 0x30323449;

    /// <summary>
    /// Each capability: smallest width and height, largest width and height, bit count, compression.
    /// </summary>
    private static readonly int[][] Capabilities =
    {
      new[] { 160, 120, 640, 480, 16, Yuy2 },
      new[] { 320, 240, 1280, 720, 24, Rgb },
      new[] { 1280, 720, 1920, 1080, 12, I420 }
    };

    internal BitmapInfoHeader Format { get; private set; }

    public int GetNumberOfCapabilities(out int count, out int size)
    {
      count = Capabilities.Length;
      size = Marshal.SizeOf(typeof(VideoStreamConfigCaps));
      return 0;
    }

    /// <summary>
    /// Writes the capability's size range into the caller's memory; its media type has the largest size.
    /// </summary>
    public int GetStreamCaps(int index, out AMMediaType mediaType, IntPtr streamConfigCaps)
    {
      mediaType = null;
      if (index >= Capabilities.Length) return 1;

      var capability = Capabilities[index];
      var caps = new VideoStreamConfigCaps { MinOutputSize = new Size(capability[0], capability[1]), MaxOutputSize = new Size(capability[2], capability[3]) };
      Marshal.StructureToPtr(caps, streamConfigCaps, false);

      var header = new VideoInfoHeader();
      header.BmiHeader = new BitmapInfoHeader { Width = capability[2], Height = capability[3], BitCount = (short)capability[4], Compression = capability[5] };
      mediaType = new AMMediaType { majorType = MediaType.Video, formatSize = Marshal.SizeOf(typeof(VideoInfoHeader)) };
      mediaType.formatPtr = Marshal.AllocCoTaskMem(mediaType.formatSize);
      Marshal.StructureToPtr(header, mediaType.formatPtr, false);
      return 0;
    }

    public int SetFormat(AMMediaType mediaType)
    {
      Format = ((VideoInfoHeader)Marshal.PtrToStructure(mediaType.formatPtr, typeof(VideoInfoHeader))).BmiHeader;
      return 0;
    }
  }
}
