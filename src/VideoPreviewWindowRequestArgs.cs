/*
 * Event data for a preview-window request. It names the actor and the source, and carries the
 * stream that should receive a window.
 */
namespace ralrofen.input.video
{
  using System;

  public class VideoPreviewWindowRequestArgs : EventArgs
  {
    public readonly string ActorId;
    public readonly string SourceName;

    public readonly ISupportsVideoInputPreview InputStream;

    public VideoPreviewWindowRequestArgs(string actorId, string sourceName, ISupportsVideoInputPreview inputStream)
    {
      ActorId = actorId;
      SourceName = sourceName;
      InputStream = inputStream;
    }
  }
}
