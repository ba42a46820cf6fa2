// Stand-in for DirectShow: the format block of a video media type.
namespace DirectShowLib
{
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential)]
  public struct VideoInfoHeader
  {
    public BitmapInfoHeader BmiHeader;
  }
}
