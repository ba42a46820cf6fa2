/*
 * Color depths a video request can ask for, valued as bit counts.
 */
namespace ralrofen.common.MediaUtilities
{
  public static class Resolution
  {
    public enum VideoColorRqst
    {
      BitCount12 = 12,
      BitCount16 = 16,
      BitCount32 = 32
    }
  }
}
