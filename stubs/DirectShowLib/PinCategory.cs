// Stand-in for DirectShow: pin categories.
namespace DirectShowLib
{
  using System;

  /// <summary>
  /// Two of DirectShow's pin categories.
  /// </summary>
  public static class PinCategory
  {
    public static readonly Guid Capture = new Guid("c541fe59-17c5-4d0a-b669-01f206ddbdc3");
    public static readonly Guid Preview = new Guid("fc5c5ef1-3fba-43a6-b00a-bb0c0bfc2d19");
  }
}
