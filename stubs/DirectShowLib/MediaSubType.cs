// Stand-in for DirectShow: media subtypes.
namespace DirectShowLib
{
  using System;

  public static class MediaSubType
  {
    public static readonly Guid Avi = new Guid("4d501041-19f8-4daa-a038-3899a5368772");
  }
}
