// Stand-in for DirectShow: the video renderer. It draws nothing; it reports the camera's size.
namespace DirectShowLib
{
  using System;

  public class VideoMixingRenderer9 : IBaseFilter, IVMRFilterConfig9, IVMRWindowlessControl9
  {
    internal StandInCamera Source { get; set; }

    public int SetRenderingMode(VMR9Mode mode)
    {
      return 0;
    }

    public int SetVideoPosition(DsRect source, DsRect destination)
    {
      return 0;
    }

    public int SetVideoClippingWindow(IntPtr window)
    {
      return 0;
    }

    public int SetAspectRatioMode(VMR9AspectRatioMode mode)
    {
      return 0;
    }

    public int GetNativeVideoSize(out int width, out int height, out int aspectRatioWidth, out int aspectRatioHeight)
    {
      // Reports the pixel size as the aspect ratio, unlike DirectShow, and needs Source set by
      // RenderStream.
      width = aspectRatioWidth = Source.Format.Width;
      height = aspectRatioHeight = Source.Format.Height;
      return 0;
    }

    public int RepaintVideo(IntPtr window, IntPtr deviceContext)
    {
      return 0;
    }

    public int DisplayModeChanged()
    {
      return 0;
    }
  }
}
