// Stand-in for DirectShow: runs and stops a graph.
namespace DirectShowLib
{
  public interface IMediaControl
  {
    int Run();
    int Stop();
  }
}
