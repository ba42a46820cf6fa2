// Stand-in for DirectShow: a graph's event queue.
namespace DirectShowLib
{
  using System;

  public interface IMediaEventEx
  {
    int SetNotifyWindow(IntPtr window, int message, IntPtr instanceData);
    int GetEvent(out EventCode code, out IntPtr param1, out IntPtr param2, int timeout);
    int FreeEventParams(EventCode code, IntPtr param1, IntPtr param2);
  }
}
