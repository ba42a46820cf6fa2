namespace ralrofen.common.MediaUtilities
{
  using System;
  using System.Drawing;
  using System.Runtime.InteropServices;
  using DirectShowLib;

  public static class MediaUtilities
  {
    public static DsRect ToRectangle(Rectangle rectangle)
    {
      return new DsRect(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
    }

    /// <summary>
    /// Allocates unmanaged memory and copies the object's fields into it; FreeMemUnmanaged frees it.
    /// </summary>
    public static IntPtr GetMemUnmanaged(object structure)
    {
      var memory = Marshal.AllocCoTaskMem(Marshal.SizeOf(structure));
      Marshal.StructureToPtr(structure, memory, false);
      return memory;
    }

    public static void FreeMemUnmanaged(IntPtr memory)
    {
      Marshal.FreeCoTaskMem(memory);
    }

    /// <summary>
    /// Copies the unmanaged memory back into the object's fields.
    /// </summary>
    public static void GetMemObject(object structure, IntPtr memory)
    {
      Marshal.PtrToStructure(memory, structure);
    }
  }
}
