// Stand-in for DirectShow: a rectangle by its edges.
namespace DirectShowLib
{
  public class DsRect
  {
    public int left;
    public int top;
    public int right;
    public int bottom;

    public DsRect(int left, int top, int right, int bottom)
    {
      this.left = left;
      this.top = top;
      this.right = right;
      this.bottom = bottom;
    }
  }
}
