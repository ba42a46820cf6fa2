namespace ralrofen.common.MediaUtilities
{
  /// <summary>
  /// The biCompression values of a bitmap header: BI_ constants and FourCC codes.
  /// </summary>
  public static class BitmapCompressionMode
  {
    public const int RGB = 0;
    public const int BitFields = 3;
    public const int YUYV = 0x56595559;
    public const int I420 = 0x30323449;
  }
}
