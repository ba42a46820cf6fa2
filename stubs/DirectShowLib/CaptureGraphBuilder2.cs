// Stand-in for DirectShow: the capture graph builder. Rendering a stream connects the camera to
// the renderer or file writer given.
namespace DirectShowLib
{
  using System;
  using System.Linq;

  public class CaptureGraphBuilder2 : ICaptureGraphBuilder2
  {
    private const int ENoInterface = unchecked((int)0x80004002);

    private IGraphBuilder _graph;

    public int SetFiltergraph(IGraphBuilder graph)
    {
      _graph = graph;
      return 0;
    }

    /// <summary>
    /// Only hands the source to a FileWriter or VideoMixingRenderer9 and returns 0; DirectShow
    /// connects the pins and fails when it cannot.
    /// </summary>
    public int RenderStream(Guid category, Guid mediaType, object source, IBaseFilter compressor, IBaseFilter renderer)
    {
      var writer = renderer as FileWriter;
      if (null != writer) writer.Source = (StandInCamera)source;
      var videoRenderer = renderer as VideoMixingRenderer9;
      if (null != videoRenderer) videoRenderer.Source = (StandInCamera)source;
      return 0;
    }

    public int SetOutputFileName(Guid subType, string fileName, out IBaseFilter multiplexer, out IFileSinkFilter sink)
    {
      var writer = new FileWriter(fileName);
      multiplexer = writer;
      sink = writer;
      return _graph.AddFilter(writer, fileName);
    }

    public int FindInterface(Guid category, Guid mediaType, IBaseFilter filter, Guid interfaceId, out object found)
    {
      found = ((null != filter) && filter.GetType().GetInterfaces().Any(i => i.GUID == interfaceId)) ? filter : null;
      return (null != found) ? 0 : ENoInterface;
    }
  }
}
