// Stand-in for DirectShow: media type helpers.
namespace DirectShowLib
{
  using System;
  using System.Runtime.InteropServices;

  public static class DsUtils
  {
    /// <summary>
    /// Frees only the format block; DirectShowLib also releases unkPtr.
    /// </summary>
    public static void FreeAMMediaType(AMMediaType mediaType)
    {
      if (IntPtr.Zero != mediaType.formatPtr)
      {
        Marshal.FreeCoTaskMem(mediaType.formatPtr);
        mediaType.formatPtr = IntPtr.Zero;
        mediaType.formatSize = 0;
      }
    }
  }
}
