// Stand-in for DirectShow: a filter that writes a file.
namespace DirectShowLib
{
  public interface IFileSinkFilter
  {
  }
}
