// Stand-in for DirectShow: the video renderer's mode.
namespace DirectShowLib
{
  public interface IVMRFilterConfig9
  {
    int SetRenderingMode(VMR9Mode mode);
  }
}
