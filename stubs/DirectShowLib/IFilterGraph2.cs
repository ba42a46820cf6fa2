// Stand-in for DirectShow: adds a device's filter to a graph.
namespace DirectShowLib
{
  public interface IFilterGraph2
  {
    int AddSourceFilterForMoniker(object moniker, object bindContext, string filterName, out IBaseFilter filter);
  }
}
