// Stand-in for DirectShow: a clock.
namespace DirectShowLib
{
  public interface IReferenceClock
  {
  }
}
