// Stand-in for DirectShow: how the video renderer keeps the aspect ratio.
namespace DirectShowLib
{
  public enum VMR9AspectRatioMode
  {
    LetterBox = 1
  }
}
