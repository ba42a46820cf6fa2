// Stand-in for DirectShow: the video renderer's modes.
namespace DirectShowLib
{
  public enum VMR9Mode
  {
    Windowless = 2
  }
}
