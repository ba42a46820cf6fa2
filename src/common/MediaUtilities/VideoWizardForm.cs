/*
 * A private window message number, WM_APP plus one, named for filter graph events.
 */
namespace ralrofen.common.MediaUtilities
{
  public static class VideoWizardForm
  {
    public enum WindowsMessage
    {
      FilterGraphEvent = 0x8000 + 1
    }
  }
}
