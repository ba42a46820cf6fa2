/*
 * Exercises the common video input stream through its factory and a work item from
 * Program.CreateWorkItem, with every test using its own temporary data folder that Dispose
 * deletes. Streams that record get the shared preview control, either directly through Prepare or
 * through the handler the constructor subscribes to the preview window request event. The tests
 * follow the status from Idle to Prepared to Capturing and back. They check that stopping stores a
 * video file with metadata and an upload marker under the survey and actor folder, that a chop
 * starts a new file, and that calls out of order throw.
 */
namespace ralrofen.tests
{
  using System;
  using System.IO;
  using System.Linq;
  using System.Threading;
  using System.Windows.Forms;
  using Microsoft.Practices.CompositeUI;
  using ralrofen.common;
  using ralrofen.Infrastructure.Library;
  using ralrofen.input.common;
  using ralrofen.input.video;
  using ralrofen.services;
  using Xunit;

  /// <summary>
  /// Streams on the stand-in camera, wired as the start wires them, each test in a fresh data folder.
  /// </summary>
  public class VideoInputStreamTests : IDisposable
  {
    private const string Camera = "Stand-in Camera";
    /// <summary>
    /// Upper bound for PumpUntil, so that if the condition never comes true the test fails on its
    /// next assertion after 75 seconds instead of hanging.
    /// </summary>
    private const int ChopWaitSeconds = 75;

    /// <summary>
    /// A new GUID per instance keeps tests from seeing each other's files; xUnit builds a fresh
    /// instance for every test.
    /// </summary>
    private readonly string _dataFolder = Path.Combine(Path.GetTempPath(), "SecurityTests", Guid.NewGuid().ToString());
    private readonly CustomMessageUserControl _preview = new CustomMessageUserControl();
    private readonly WorkItem _workItem;

    public VideoInputStreamTests()
    {
      _workItem = Program.CreateWorkItem(_dataFolder);
      // Answering the request with the shared control gives the stream a window whenever it asks
      // for one; ChopWithoutWindowPublishesFault builds its own work item without this handler.
      _workItem.Events.Subscribe(VideoInputStreamEvents.VideoPreviewWindowRequest,
        e => ((VideoPreviewWindowRequestArgs)e).InputStream.AttachToWindow(_preview));
    }

    public void Dispose()
    {
      _preview.Dispose();
      // The guard skips the delete when nothing created the folder, and true removes its
      // subfolders and logs as well.
      if (Directory.Exists(_dataFolder))
      {
        Directory.Delete(_dataFolder, true);
      }
    }

    [Fact]
    public void FactoryCreatesIdleStreamWithDescriptionFromResources()
    {
      var factory = new CommonVideoInputStreamFactory();
      Assert.False(String.IsNullOrEmpty(factory.Description));
      using (var stream = factory.Create(_workItem, Program.CreateSettings(Camera)))
      {
        Assert.Equal(InputStreamStatus.Idle, stream.Status);
      }
    }

    [Fact]
    public void SettingsCopyMatchesItsSourceAndOtherDeviceDoesNot()
    {
      var settings = Program.CreateSettings(Camera);
      var copy = (CommonVideoStreamSettings)settings.DeepCopy();

      Assert.NotSame(settings, copy);
      Assert.Equal(settings.Name, copy.Name);
      Assert.True(settings.SourceEquals(copy));
      Assert.False(settings.SourceEquals(Program.CreateSettings("Other Camera")));
    }

    [Fact]
    public void OpeningDeviceChoosesFormatForResolution()
    {
      // An unknown device and a size beyond what the device offers both make Create throw
      // NotSupportedException.
      Assert.Throws<NotSupportedException>(() => Open(Program.CreateSettings("No Such Camera")));
      var settings = Program.CreateSettings(Camera);
      settings.ImageSize = new VideoResolution(4000, 3000);
      Assert.Throws<NotSupportedException>(() => Open(settings));

      settings.ImageSize = new VideoResolution(640, 480);
      using (var stream = Prepare(Open(settings)))
      {
        // The stored file's text names the chosen format: 640x480 gives 24-bit here, while
        // 1920x1080 in ResetTakesSettingsOnlyWhenIdle gives 12-bit.
        Assert.Contains(" 24-bit", RecordOnce(stream));
      }
    }

    [Fact]
    public void PreparedStreamRefusesToPrepareAgain()
    {
      using (var stream = Prepare(Open(Program.CreateSettings(Camera))))
      {
        Assert.Equal(InputStreamStatus.Prepared, stream.Status);
        Assert.Throws<InvalidOperationException>(() => stream.PrepareForRecording());
      }
    }

    [Fact]
    public void StopStoresSegmentAndRecordsAgain()
    {
      using (var stream = Open(Program.CreateSettings(Camera)))
      {
        // Record before PrepareForRecording is refused.
        Assert.Throws<InvalidOperationException>(() => stream.Record());

        Prepare(stream).Record();
        Assert.Equal(InputStreamStatus.Capturing, stream.Status);
        stream.StopRecord();

        Assert.Equal(InputStreamStatus.Prepared, stream.Status);
        // One stop leaves exactly one video, one metadata file and one upload marker, and writes
        // nothing to the log folder.
        Assert.Single(Stored("Video_*.MP4"));
        Assert.Single(Stored("Video_*" + PersistentFileMetadataStore.Extension));
        Assert.Single(Stored("VideoReadyForUpload_*"));
        Assert.Empty(Directory.GetFiles(LogFolder));

        stream.Record();
        stream.StopRecord();
        Assert.Equal(2, Stored("Video_*.MP4").Length);
      }
    }

    [Fact]
    public void ChopStoresSegmentAndRecordsIntoNewFile()
    {
      using (var stream = Prepare(Open(Program.CreateSettings(Camera))))
      {
        stream.Record();
        // Waiting for the first file without stopping shows that the chop timer stored a segment
        // by itself; the stream stays Capturing, one log file appears, and StopRecord then adds a
        // second video.
        PumpUntil(() => 0 < Stored("Video_*.MP4").Length);

        Assert.Single(Stored("Video_*.MP4"));
        Assert.Equal(InputStreamStatus.Capturing, stream.Status);
        Assert.Single(Directory.GetFiles(LogFolder));

        stream.StopRecord();
        Assert.Equal(2, Stored("Video_*.MP4").Length);
      }
    }

    [Fact]
    public void ChopWithoutWindowPublishesFault()
    {
      var workItem = Program.CreateWorkItem(_dataFolder);
      RecordingFaultEventArgs fault = null;
      workItem.Events.Subscribe(VideoInputStreamEvents.RecordingFault, e => fault = (RecordingFaultEventArgs)e);

      using (var stream = new CommonVideoInputStreamFactory().Create(workItem, Program.CreateSettings(Camera)))
      {
        stream.PrepareForRecording();
        stream.Record();
        // Without a window the chop publishes a fatal fault and drops the stream back to Prepared,
        // yet StopRecord afterwards still does not throw.
        PumpUntil(() => null != fault);
        Assert.Equal(InputStreamStatus.Prepared, stream.Status);
        stream.StopRecord();
      }

      Assert.NotNull(fault);
      Assert.True(fault.IsFatal);
    }

    [Fact]
    public void ResetTakesSettingsOnlyWhenIdle()
    {
      using (var stream = Open(Program.CreateSettings(Camera)))
      {
        // Reset casts its argument to the video settings type, so foreign settings give
        // InvalidCastException.
        Assert.Throws<InvalidCastException>(() => stream.Reset(new OtherSettings()));

        var settings = Program.CreateSettings(Camera);
        settings.ImageSize = new VideoResolution(1920, 1080);
        stream.Reset(settings);
        Prepare(stream);
        // Once prepared, Reset throws, while the earlier reset made when idle took effect, as the
        // 1920x1080 file shows.
        Assert.Throws<InvalidOperationException>(() => stream.Reset(settings));
        Assert.Contains("1920x1080 12-bit", RecordOnce(stream));
      }
    }

    [Fact]
    public void DisposedStreamThrows()
    {
      var stream = Open(Program.CreateSettings(Camera));
      stream.Dispose();
      Assert.Throws<ObjectDisposedException>(() => stream.PrepareForRecording());
    }

    private string LogFolder
    {
      get { return Path.Combine(_dataFolder, "Logs"); }
    }

    private IInputStream Open(CommonVideoStreamSettings settings)
    {
      return new CommonVideoInputStreamFactory().Create(_workItem, settings);
    }

    /// <summary>
    /// Attaches the preview directly rather than waiting for the request event, then prepares,
    /// returning the stream so calls can chain.
    /// </summary>
    private IInputStream Prepare(IInputStream stream)
    {
      ((ISupportsVideoInputPreview)stream).AttachToWindow(_preview);
      stream.PrepareForRecording();
      return stream;
    }

    private string RecordOnce(IInputStream stream)
    {
      stream.Record();
      stream.StopRecord();
      // Single needs exactly one stored video, so RecordOnce works only while the test has stored
      // no file yet.
      return File.ReadAllText(Stored("Video_*.MP4").Single());
    }

    private string[] Stored(string pattern)
    {
      // Files land in data folder, survey name, actor id; a missing folder counts as no files.
      var folder = Path.Combine(_dataFolder, Program.SurveyName, Program.ActorId);
      return Directory.Exists(folder) ? Directory.GetFiles(folder, pattern) : new string[0];
    }

    /// <summary>
    /// Pumps messages, so the chop timer ticks, until done or a chop interval has passed.
    /// </summary>
    private static void PumpUntil(Func<bool> done)
    {
      var end = DateTime.UtcNow.AddSeconds(ChopWaitSeconds);
      // The condition is checked before each pump, so one that already holds returns at once; the
      // 50 ms sleep keeps the loop from spinning.
      while (!done() && (DateTime.UtcNow < end))
      {
        Application.DoEvents();
        Thread.Sleep(50);
      }
    }

    /// <summary>
    /// Settings of a type other than the video settings, used only to make Reset fail its cast.
    /// </summary>
    private class OtherSettings : IInputStreamSettings
    {
      public string ActorId { get; set; }

      public string Name
      {
        get { return "Other"; }
      }

      public string Extension
      {
        get { return "WAV"; }
      }

      public IInputStreamFactory Factory
      {
        get { return null; }
      }

      public bool SourceEquals(IInputStreamSettings settings)
      {
        return false;
      }

      public IInputStreamSettings DeepCopy()
      {
        return this;
      }
    }
  }
}
