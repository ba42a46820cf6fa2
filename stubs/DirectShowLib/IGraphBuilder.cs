// Stand-in for DirectShow: adds and removes a graph's filters.
namespace DirectShowLib
{
  public interface IGraphBuilder
  {
    int AddFilter(IBaseFilter filter, string name);
    int RemoveFilter(IBaseFilter filter);
  }
}
