// Stand-in for DirectShow: device categories.
namespace DirectShowLib
{
  using System;

  public static class FilterCategory
  {
    public static readonly Guid VideoInputDevice = new Guid("7310f0d9-4933-49c3-a37b-98c960cbde50");
  }
}
