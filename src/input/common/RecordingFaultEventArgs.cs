/*
 * Payload of the RecordingFault topic: whether the fault is fatal, where it came from, and the
 * message Program puts in the window title.
 */
namespace ralrofen.input.common
{
  using System;

  public class RecordingFaultEventArgs : EventArgs
  {
    public readonly bool IsFatal;
    public readonly string Source;
    public readonly string Message;

    public RecordingFaultEventArgs(bool isFatal, string source, string message)
    {
      IsFatal = isFatal;
      Source = source;
      Message = message;
    }
  }
}
