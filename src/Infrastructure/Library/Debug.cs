namespace ralrofen.Infrastructure.Library
{
  /// <summary>
  /// Hands on to System.Diagnostics.Debug; the arguments are evaluated in every build.
  /// </summary>
  public static class Debug
  {
    public static void Assert(bool condition)
    {
      System.Diagnostics.Debug.Assert(condition);
    }

    public static void Write(string message)
    {
      System.Diagnostics.Debug.Write(message);
    }
  }
}
