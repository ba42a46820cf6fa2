// Stand-in for DirectShow: builds capture and preview graphs.
namespace DirectShowLib
{
  using System;

  /// <summary>
  /// Four of DirectShow's nine ICaptureGraphBuilder2 methods.
  /// </summary>
  public interface ICaptureGraphBuilder2
  {
    int SetFiltergraph(IGraphBuilder graph);
    int RenderStream(Guid category, Guid mediaType, object source, IBaseFilter compressor, IBaseFilter renderer);
    int SetOutputFileName(Guid subType, string fileName, out IBaseFilter multiplexer, out IFileSinkFilter sink);
    int FindInterface(Guid category, Guid mediaType, IBaseFilter filter, Guid interfaceId, out object found);
  }
}
