// Stand-in for DirectShow: the range of sizes a capability covers.
namespace DirectShowLib
{
  using System.Drawing;
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential)]
  public class VideoStreamConfigCaps
  {
    public Size MinOutputSize;
    public Size MaxOutputSize;
  }
}
