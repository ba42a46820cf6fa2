/*
 * Compression choice held by InputStreamSettingsBase: none or Deflate.
 */
namespace ralrofen.common
{
  public enum DataCompression
  {
    None,
    Deflate
  }
}
