namespace ralrofen.common
{
  using System;
  using System.Globalization;

  /// <summary>
  /// Milliseconds since 1970-01-01 UTC; the text form sorts in time order and fits in a file name.
  /// </summary>
  public struct TimeStamp
  {
    internal static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public readonly long Milliseconds;

    public TimeStamp(long milliseconds)
    {
      Milliseconds = milliseconds;
    }

    public override string ToString()
    {
      return Epoch.AddMilliseconds(Milliseconds).ToString("yyyyMMdd'T'HHmmssfff", CultureInfo.InvariantCulture);
    }
  }
}
