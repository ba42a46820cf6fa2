/*
 * States an input stream reports; Program shows the current one in the title.
 */
namespace ralrofen.common
{
  public enum InputStreamStatus
  {
    Idle,
    Prepared,
    Capturing
  }
}
