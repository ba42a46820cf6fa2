namespace ralrofen.common
{
  using System;

  /// <summary>
  /// A source of survey data that can be prepared, recorded and stopped.
  /// </summary>
  public interface IInputStream : IDisposable
  {
    void PrepareForRecording();
    void Record();
    void StopRecord();
    void Reset(IInputStreamSettings settings);
    InputStreamStatus Status { get; }
  }
}
