// Stand-in for DirectShow: a media type, its format block in unmanaged memory.
namespace DirectShowLib
{
  using System;

  public class AMMediaType
  {
    public Guid majorType;
    public int formatSize;
    public IntPtr formatPtr;
  }
}
