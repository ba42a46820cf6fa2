// Stand-in for DirectShow: the system's devices, here one stand-in camera.
namespace DirectShowLib
{
  using System;

  public class DsDevice
  {
    private DsDevice(string name)
    {
      Name = name;
    }

    public string Name { get; private set; }

    /// <summary>
    /// What AddSourceFilterForMoniker turns into the device's filter.
    /// </summary>
    public object Mon
    {
      get { return this; }
    }

    public static DsDevice[] GetDevicesOfCat(Guid category)
    {
      return (FilterCategory.VideoInputDevice == category) ? new[] { new DsDevice("Stand-in Camera") } : new DsDevice[0];
    }
  }
}
