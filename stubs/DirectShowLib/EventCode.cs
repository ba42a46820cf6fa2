// Stand-in for DirectShow: codes of graph events.
namespace DirectShowLib
{
  public enum EventCode
  {
  }
}
