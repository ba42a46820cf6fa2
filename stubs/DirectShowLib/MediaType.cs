// Stand-in for DirectShow: major media types.
namespace DirectShowLib
{
  using System;

  public static class MediaType
  {
    public static readonly Guid Video = new Guid("4e02c0b7-540e-43b2-9dec-42f1fbfac652");
  }
}
