// Stand-in for DirectShow: a filter of a graph.
namespace DirectShowLib
{
  public interface IBaseFilter
  {
  }
}
