// Stand-in for DirectShow: a filter graph. Running it starts the file writers that a camera is
// rendered into; stopping it closes their files. Its event queue stays empty.
namespace DirectShowLib
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  public class FilterGraph : IGraphBuilder, IFilterGraph2, IMediaControl, IMediaEventEx
  {
    private const int EAbort = unchecked((int)0x80004004);

    private readonly List<IBaseFilter> _filters = new List<IBaseFilter>();

    public int AddFilter(IBaseFilter filter, string name)
    {
      _filters.Add(filter);
      return 0;
    }

    public int RemoveFilter(IBaseFilter filter)
    {
      _filters.Remove(filter);
      return 0;
    }

    public int AddSourceFilterForMoniker(object moniker, object bindContext, string filterName, out IBaseFilter filter)
    {
      filter = new StandInCamera();
      return AddFilter(filter, filterName);
    }

    /// <summary>
    /// Starts only the file writers; DirectShow's Run sets every filter running.
    /// </summary>
    public int Run()
    {
      foreach (var writer in _filters.OfType<FileWriter>())
      {
        writer.Start();
      }
      return 0;
    }

    public int Stop()
    {
      foreach (var writer in _filters.OfType<FileWriter>())
      {
        writer.Stop();
      }
      return 0;
    }

    /// <summary>
    /// Ignores the window, so no message is ever posted, unlike DirectShow.
    /// </summary>
    public int SetNotifyWindow(IntPtr window, int message, IntPtr instanceData)
    {
      return 0;
    }

    public int GetEvent(out EventCode code, out IntPtr param1, out IntPtr param2, int timeout)
    {
      code = 0;
      param1 = param2 = IntPtr.Zero;
      return EAbort;
    }

    public int FreeEventParams(EventCode code, IntPtr param1, IntPtr param2)
    {
      return 0;
    }
  }
}
