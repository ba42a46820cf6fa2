/*
 * Wraps a DirectShow capture object as a recordable stream whose Idle, Prepared and Capturing
 * status comes from two flags. PrepareForRecording secures a preview window and starts a
 * one-minute timer. Record starts capture to a file, and StopRecord stores that file and returns
 * to preview. Each timer tick stores the current segment and starts the next one on a fresh
 * capture object, so a long recording is saved as a series of files. The public methods,
 * AttachToWindow and the timer and restart handlers all lock on the instance. The factory at the
 * end builds these streams from their settings.
 */
namespace ralrofen.input.video
{
  using System;
  using System.Linq;
  using System.Net.Mime;
  using System.Windows;
  using System.Windows.Forms;
  using DirectShowLib;
  using log4net;

  using Microsoft.Practices.CompositeUI;

  using ralrofen.common;
  using ralrofen.common.MediaUtilities;
  using ralrofen.input.common;
  using ralrofen.services;
  using ralrofen.ui.common;

  /// <summary>
  /// A video input stream from video recording device.
  /// </summary>
  public partial class CommonVideoInputStream : VideoInputStream, ISupportsVideoInputPreview
  {
    /// <summary>
    /// 60 × 1000 = 60000 ms, so each recorded segment lasts about one minute.
    /// </summary>
    private const int VideoChopIntervalMilliseconds = 60 * 1000;

    private static readonly Random RandomGenerator = new Random();

    private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    private VideoStreamCapture _videoCapture;

    private CommonVideoStreamSettings _settings;
    private Control _previewWindow;
    /// <summary>
    /// This is a Windows Forms timer, so Tick runs on the UI thread. Its Tag can hold a TimeStamp
    /// set by the restart handlers; each tick takes it and clears it, and puts it back if recording
    /// goes on.
    /// </summary>
    private readonly Timer _videoChopTimer;

    /// <summary>
    /// This flag and _isRecording are the only inputs to Status; recording takes precedence over
    /// prepared.
    /// </summary>
    private bool _isPreparedForRecording = false;
    private bool _isRecording = false;

    public CommonVideoInputStream(WorkItem workItem, CommonVideoStreamSettings settings)
      : base(workItem, settings.ActorId, settings.StreamName, settings.Extension)
    {
      _settings = settings;
      // The capture object exists from construction on, but the chop timer stays stopped until
      // PrepareForRecording succeeds.
      CreateVideoCapture(settings);
      _videoChopTimer = new Timer { Interval = VideoChopIntervalMilliseconds };
      _videoChopTimer.Tick += OnVideoChopEvent;
    }

    #region IInputStream - methods

    /// <summary>
    /// Captures the preview of input stream. Can only be effectively
    /// calls before input stream records data.
    /// </summary>
    public override void PrepareForRecording()
    {
      lock (this)
      {
        ThrowIfDisposed();

        // Idle means neither flag is set, so a stream that is already prepared cannot be prepared
        // again.
        if (InputStreamStatus.Idle != Status) throw new InvalidOperationException("Cannot change input stream state unless it is idle.");

        // Reading HasValidPreviewWindow is more than a check: when the capture has no live window,
        // it stops the graph and builds a preview graph on a new control.
        if (_videoCapture.HasValidPreviewWindow)
        {
          _isPreparedForRecording = true;
        }
        else
        {
          // Clearing the window first means that the check below sees only a window supplied
          // during Publish, for example by a subscriber that calls AttachToWindow on the same
          // thread. Monitor locks are reentrant, so that nested call does not block.
          _previewWindow = null;

          var args = new VideoPreviewWindowRequestArgs(ActorId, StreamName, this);
          WorkItem.Events.Publish(VideoInputStreamEvents.VideoPreviewWindowRequest, args);

          if (null != _previewWindow)
          {
            _isPreparedForRecording = true;
          }
        }

        if (_isPreparedForRecording && (null != _videoChopTimer))
        {
          // Segmenting starts whenever the stream is prepared, whichever branch prepared it.
          _videoChopTimer.Start();
        }
      }
    }

    /// <summary>
    /// Call StartCapture and create video file
    /// </summary>
    public override void Record()
    {
      lock (this)
      {
        ThrowIfDisposed();

        // This passes while Prepared or Capturing, which lets the chop handler call Record again
        // mid-recording.
        if (InputStreamStatus.Idle == Status) throw new InvalidOperationException("Input stream state cannot change because it is idle.");

        if (!_isPreparedForRecording) throw new InvalidOperationException(string.Format("AudioInputStream \"{0}\" is not prepared for recording.", StreamName));

        // AutoSave uses this start time to date the stored file, and it clears it afterward.
        ActualRecordingStartTime = Clock.Now;

        // Start capture to file.
        _videoCapture.Start();
        // OutputFileName is set only when Start found a running preview graph, so otherwise this
        // wraps whatever name the capture already held.
        PersistentPart = new SurveyPersistentPart(_videoCapture.OutputFileName);

        _isRecording = true;
      }
    }

    public override void StopRecord()
    {
      lock (this)
      {
        ThrowIfDisposed();

        if (InputStreamStatus.Idle == Status) throw new InvalidOperationException("Input stream cannot change state because it is not ready.");

        // StopRecord(true) replaces the capture object and brings back preview before the file is
        // saved. The flag is cleared last, so Status falls back to Prepared and not to Idle.
        StopRecord(true);
        AutoSave();
        _isRecording = false;
      }
    }

    public override void Reset(ralrofen.common.IInputStreamSettings settings)
    {
      lock (this)
      {
        ThrowIfDisposed();

        if (InputStreamStatus.Idle != Status) throw new InvalidOperationException("Input stream cannot change state because it is not ready.");

        // The cast throws InvalidCastException for other settings types. The device and resolution
        // take effect only through the recreated capture.
        _settings = (CommonVideoStreamSettings)settings;
        DisposeVideoCapture();
        CreateVideoCapture(_settings);
      }
    }

    public override InputStreamStatus Status
    {
      get
      {
        if (_isRecording) return InputStreamStatus.Capturing;
        else if (_isPreparedForRecording) return InputStreamStatus.Prepared;
        else return InputStreamStatus.Idle;
      }
    }
    #endregion

    #region ISupportsVideoInputPreview
    /// <summary>
    /// The window is stored under the instance lock. The preview graph is then built under the
    /// settings object's lock, outside the instance lock. Passing null clears the window and builds
    /// nothing.
    /// </summary>
    public void AttachToWindow(Control videoView)
    {
      CommonVideoStreamSettings settings;
      lock (this)
      {
        ThrowIfDisposed();

        _previewWindow = videoView;
        if (null != _previewWindow)
        {
          settings = _settings;
        }
        else
        {
          settings = null;
        }
      }

      if (null != settings)
      {
        lock (settings)
        {
          _videoCapture.CreatePreviewGraph(_previewWindow);
        }
      }
    }
    #endregion

    #region Disposable override

    protected override void DisposeImpl(bool isDisposing)
    {
      lock (this)
      {
        _videoChopTimer.Dispose();
        DisposeVideoCapture();
      }
    }
    #endregion

    protected override string GetObjectName()
    {
      return CommonVideoInputStreamFactory.Title;
    }

    /// <summary>
    /// Runs when a segment's interval ends. It stores the finished file, then either starts a new
    /// segment on a window or gives up and raises a recording fault.
    /// </summary>
    private void OnVideoChopEvent(object sender, EventArgs arg)
    {
      lock (this)
      {
        // The Tag value is taken and cleared here. It is restored below only if recording
        // continues.
        var recordingStartTime = ((Timer)sender).Tag;
        ((Timer)sender).Tag = null;

        if ((_isRecording) && (InputStreamStatus.Capturing == Status))
        {
          // Stop and save capture as a file.
          StopRecord(false);
          // The segment is stored with the start time that its Record call set.
          AutoSave();

          // Start new capture.
          // The window is requested again only when there is none; a window kept from before is
          // reused for the next segment.
          var requestPreview = (null == _previewWindow);
          if (requestPreview)
          {
            CreatePreview();
          }

          if (null != _previewWindow)
          {
            // This is a fresh capture object from StopRecord: its preview graph is built on the
            // window, so Record starts the next segment with a new start time.
            _videoCapture.CreatePreviewGraph(_previewWindow);
            // _isRecording is still true here, so Record's status check passes; it sets a new
            // start time and a new output file.
            Record();
          }
          else if ((requestPreview) && (_isRecording))
          {
            // Either a usercontrol resource is exhausted or replacement controls has not been supplied. Stop recording.
            Logger.Debug("Not possible to continue recording. Stop.");
            _isRecording = false;

            CreatePreview();

            WorkItem.Events.Publish(VideoInputStreamEvents.RecordingFault, new RecordingFaultEventArgs(true, "Video channel", "Not possible to continue recording."));
          }

          if (_isRecording)
          {
            _videoChopTimer.Tag = recordingStartTime;
            _videoChopTimer.Start();
          }
        }
      }
    }

    /// <summary>
    /// This is subscribed to the capture's RestartNeeded event. While recording, Stop followed by
    /// Start restarts the timer's countdown, so the next chop comes a full interval after the
    /// restart.
    /// </summary>
    private void OnGraphRestartNeeded()
    {
      lock (this)
      {
        if (_isRecording)
        {
          Logger.Debug("OnGraphRestartNeeded: End current video chop.");

          _videoChopTimer.Tag = new TimeStamp(_videoChopTimer.Interval);
          _videoChopTimer.Stop();
          _videoChopTimer.Start();
        }
      }
    }

    /// <summary>
    /// A handler is attached to every capture created here; DisposeVideoCapture detaches it.
    /// </summary>
    private void CreateVideoCapture(CommonVideoStreamSettings settings)
    {
      _videoCapture = new VideoStreamCapture(settings.InputDevice, settings.ImageSize, LoggingService);
      _videoCapture.RestartNeeded += OnGraphRestartNeeded;
    }

    /// <summary>
    /// The null check makes repeated calls harmless, which matters because Reset and DisposeImpl
    /// both call it.
    /// </summary>
    private void DisposeVideoCapture()
    {
      if (null != _videoCapture)
      {
        _videoCapture.RestartNeeded -= OnGraphRestartNeeded;
        _videoCapture.Dispose();
        _videoCapture = null;
      }
    }

    /// <summary>
    /// Subscribers may answer synchronously by calling AttachToWindow, which sets _previewWindow.
    /// </summary>
    private void CreatePreview()
    {
      // We reach here to wait for the camera to be available for preview
      VideoPreviewWindowRequestArgs args = new VideoPreviewWindowRequestArgs(ActorId, StreamName, this);
      WorkItem.Events.Publish(VideoInputStreamEvents.VideoPreviewWindowRequest, args);
    }

    /// <summary>
    /// Each stop throws away the capture object and builds a new one from _settings, so the next
    /// segment starts from a fresh graph. The chop handler passes false and builds the preview
    /// itself.
    /// </summary>
    private void StopRecord(bool restartPreview)
    {
      _videoCapture.Stop();

      _videoCapture.Dispose();
      _videoCapture = null;
      CreateVideoCapture(_settings);

      if (restartPreview)
      {
        // Enter preview mode.
        CreatePreview();
        if (null != _previewWindow)
        {
          _videoCapture.CreatePreviewGraph(_previewWindow);
        }
      }
    }

    /// <summary>
    /// Clearing the start time ensures a segment is stored at most once; a second call finds null
    /// and stores nothing. PersistentPart is left as it is.
    /// </summary>
    private void AutoSave()
    {
      var actualRecordingStartTime = ActualRecordingStartTime;
      if (actualRecordingStartTime != null)
      {
        // Reset timestamp
        ActualRecordingStartTime = null;

        if (null != PersistentPart)
        {
          StoreVideoFile(PersistentPart, actualRecordingStartTime);
        }
      }
    }

    /// <summary>
    /// Has the same effect as OnGraphRestartNeeded: while recording it sets the Tag and restarts
    /// the chop countdown.
    /// </summary>
    private void FireNewPreviewWindowRequest()
    {
      lock (this)
      {
        if (_isRecording)
        {
          _videoChopTimer.Tag = new TimeStamp(_videoChopTimer.Interval);
          _videoChopTimer.Stop();
          _videoChopTimer.Start();
        }
      }
    }
  }

  /// <summary>
  /// Creates CommonVideoInputStream instances and supplies their defaults and metadata.
  /// </summary>
  public class CommonVideoInputStreamFactory : IInputStreamFactory
  {
    public static string Title
    {
      get { return "Common Video"; }
    }

    public string Tag
    {
      get { return WellKnownTags.VideoInputStream; }
    }

    public string Name
    {
      get { return Title; }
    }

    public string Description
    {
      get { return ResourceHelper.GetString("VideoStreamFactory_Description"); }
    }

    public AllowedActors AllowedActors
    {
      // Both actor kinds are combined as flags.
      get { return AllowedActors.Companion | AllowedActors.Observer; }
    }

    public IInputStreamSettings DefaultSettings
    {
      // Only compression and resolution are set. InputDevice stays null and must be set before
      // Create, because building the capture reads its Name.
      get { return new CommonVideoStreamSettings { Compression = DataCompression.Deflate, ImageSize = VideoResolution.PresetHigh }; }
    }

    public IInputStream Create(WorkItem workItem, IInputStreamSettings settings)
    {
      // The cast throws InvalidCastException if the settings are not CommonVideoStreamSettings.
      return new CommonVideoInputStream(workItem, (CommonVideoStreamSettings)settings);
    }
  }
}
