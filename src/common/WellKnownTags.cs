/*
 * Tag strings; VideoInputStream is written as the Type line of parameter files.
 */
namespace ralrofen.common
{
  public static class WellKnownTags
  {
    public const string VideoInputStream = "VideoInputStream";
  }
}
