// Stand-in for DirectShow: a capture pin's formats.
namespace DirectShowLib
{
  using System;

  public interface IAMStreamConfig
  {
    int GetNumberOfCapabilities(out int count, out int size);
    int GetStreamCaps(int index, out AMMediaType mediaType, IntPtr streamConfigCaps);
    int SetFormat(AMMediaType mediaType);
  }
}
