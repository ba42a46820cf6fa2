/*
 * Current UTC time as whole milliseconds since the TimeStamp epoch, fraction truncated.
 */
namespace ralrofen.common
{
  using System;

  public static class Clock
  {
    public static TimeStamp Now
    {
      get { return new TimeStamp((long)(DateTime.UtcNow - TimeStamp.Epoch).TotalMilliseconds); }
    }
  }
}
