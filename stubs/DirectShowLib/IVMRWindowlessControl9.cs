// Stand-in for DirectShow: the video renderer drawing into a window.
namespace DirectShowLib
{
  using System;

  public interface IVMRWindowlessControl9
  {
    int SetVideoPosition(DsRect source, DsRect destination);
    int SetVideoClippingWindow(IntPtr window);
    int SetAspectRatioMode(VMR9AspectRatioMode mode);
    int GetNativeVideoSize(out int width, out int height, out int aspectRatioWidth, out int aspectRatioHeight);
    int RepaintVideo(IntPtr window, IntPtr deviceContext);
    int DisplayModeChanged();
  }
}
