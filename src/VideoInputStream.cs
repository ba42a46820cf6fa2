/*
 * Abstract base for video streams. It resolves four services from the WorkItem and moves a
 * finished temporary recording into persistent storage, followed by a ready marker.
 */
namespace ralrofen.input.video
{
  using System;
  using ralrofen.common;
  using System.Windows.Forms;
  using Microsoft.Practices.CompositeUI;
  using ralrofen.services;
  using ralrofen.common.MediaUtilities;

  /// <summary>
  /// Recordable as a video.
  /// </summary>
  public abstract class VideoInputStream : Disposable, IInputStream
  {
    protected readonly WorkItem WorkItem;
    protected readonly ILoggingService LoggingService;
    private readonly IPersistenceService _persistenceService;
    private readonly IRalroFenStateService _ralroFenStateService;
    private readonly IPersistentActorService _actorService;

    protected readonly string ActorId;
    protected readonly string StreamName;

    /// <summary>
    /// This is null whenever no segment is pending storage.
    /// </summary>
    protected TimeStamp? ActualRecordingStartTime;

    protected ISurveyPersistentPart PersistentPart;

    private readonly string _extension;
    private readonly string _surveyName;

    protected VideoInputStream(WorkItem workItem, string actorId, string streamName, string extension)
    {
      WorkItem = workItem;
      LoggingService = workItem.Services.Get<ILoggingService>(true);
      _persistenceService = workItem.Services.Get<IPersistenceService>(true);
      _ralroFenStateService = workItem.Services.Get<IRalroFenStateService>(true);
      _actorService = workItem.Services.Get<IPersistentActorService>(true);

      ActorId = actorId;
      StreamName = streamName;
      _extension = extension;
      // The project name is read once here, so later changes to it do not reach stored files.
      _surveyName = _ralroFenStateService.ProjectName;
    }

    protected string CreateTemporaryVideoFile()
    {
      return _persistenceService.CreateTemporaryFile(_extension);
    }

    /// <summary>
    /// A file is stored only when there is a start time and a nonempty temp filename. The steps run
    /// in order: create the part, write the parameter file beside it, move the temp file, then add
    /// the marker. For stream "Cam1", the marker is named "Cam1ReadyForUpload".
    /// </summary>
    protected void StoreVideoFile(ISurveyPersistentPart tempPersistentPart, TimeStamp? actualRecordingStartTime)
    {
      if (null == tempPersistentPart) throw new ArgumentNullException("tempPersistentPart");

      var hasFile = !String.IsNullOrEmpty(tempPersistentPart.Filename);

      if (actualRecordingStartTime != null && hasFile)
      {
        var actor = _actorService.GetActor(ActorId);

        // Create actual an persistent part for final store
        var persistentPart = _persistenceService.CreatePersistentInputPart(_surveyName, actor, StreamName,
          _extension, SurveyDataPersistenceMode.File, actualRecordingStartTime.Value);

        // Write parameter file
        VideoInputStreamPersistentPart.StoreParameterFile(LoggingService,
          persistentPart.AbsolutePath + PersistentFileMetadataStore.Extension);

        // Move temp file into storage
        persistentPart.MoveTempFile(tempPersistentPart.CurrentAppSpecificFullPath);

        // Indicate that the persistent storage has finished
        _persistenceService.CreatePersistentInputPart(_surveyName, actor,
          String.Format("{0}ReadyForUpload", StreamName), "*", SurveyDataPersistenceMode.Marker,
          actualRecordingStartTime.Value);
      }
      else
      {
        // Each missing input is logged on its own. The temporary part is disposed after these
        // checks, whether or not anything was stored.
        if (!hasFile) LoggingService.Debug("No file to store");
        if (actualRecordingStartTime == null) LoggingService.Debug("No begin timestamp");
      }

      // Clean up temporary storage
      tempPersistentPart.Dispose();
    }

    #region IInputStream methods

    public abstract void PrepareForRecording();
    public abstract void Record();
    public abstract void StopRecord();

    public abstract void Reset(IInputStreamSettings settings);

    public abstract InputStreamStatus Status { get; }
    #endregion
  }
}
