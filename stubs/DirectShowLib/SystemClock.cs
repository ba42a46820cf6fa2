// Stand-in for DirectShow: the system reference clock.
namespace DirectShowLib
{
  public class SystemClock : IReferenceClock
  {
  }
}
