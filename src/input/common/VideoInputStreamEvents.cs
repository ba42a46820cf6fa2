namespace ralrofen.input.common
{
  /// <summary>
  /// Event topics that video input streams publish through their WorkItem.
  /// </summary>
  public static class VideoInputStreamEvents
  {
    public const string VideoPreviewWindowRequest = "topic://VideoInputStream/VideoPreviewWindowRequest";
    public const string RecordingFault = "topic://VideoInputStream/RecordingFault";
  }
}
