// Stand-in for DirectShow: a bitmap's size and pixel format.
namespace DirectShowLib
{
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential)]
  public struct BitmapInfoHeader
  {
    public int Width;
    public int Height;
    public short BitCount;
    public int Compression;
  }
}
