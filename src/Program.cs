/*
 * Runs a one-window recorder for the device named on the command line. Main puts the logging,
 * persistence, state and actor services over the data folder into a WorkItem, asks the video
 * factory for a stream with that device's settings, and runs a form with a preview control and
 * Record and Stop buttons. The stream reaches the form through WorkItem event topics as well as
 * direct calls, and the preview is attached and recording prepared once the form is shown.
 */
namespace ralrofen
{
  using System;
  using System.Windows.Forms;
  using log4net.Config;
  using Microsoft.Practices.CompositeUI;
  using ralrofen.common;
  using ralrofen.Infrastructure.Library;
  using ralrofen.input.common;
  using ralrofen.input.video;
  using ralrofen.services;

  /// <summary>
  /// Security.exe device-name [data-folder]: shows the device's live video, with Record and Stop.
  /// </summary>
  public static class Program
  {
    public const string SurveyName = "Survey";
    public const string ActorId = "Observer1";
    public const string StreamName = "Video";

    [STAThread]
    public static int Main(string[] args)
    {
      // Without a device name the program prints usage and exits with code 1 before anything is
      // set up.
      if (args.Length < 1)
      {
        Console.Error.WriteLine("Usage: Security.exe <device name> [data folder]");
        return 1;
      }
      BasicConfigurator.Configure();
      // The data folder defaults to the working directory.
      var workItem = CreateWorkItem((args.Length > 1) ? args[1] : Environment.CurrentDirectory);

      IInputStream stream;
      try
      {
        // A NotSupportedException from Create is printed and gives exit code 1.
        stream = new CommonVideoInputStreamFactory().Create(workItem, CreateSettings(args[0]));
      }
      catch (NotSupportedException e)
      {
        Console.Error.WriteLine(e.Message);
        return 1;
      }

      var form = new Form { Width = 800, Height = 600 };
      // Added first, the preview is docked last, so it fills the space the top-docked buttons
      // leave.
      var preview = new CustomMessageUserControl { Dock = DockStyle.Fill };
      form.Controls.Add(preview);
      AddButton(form, "Stop", stream.StopRecord, stream);
      AddButton(form, "Record", stream.Record, stream);

      workItem.Events.Subscribe(VideoInputStreamEvents.VideoPreviewWindowRequest,
        e => ((VideoPreviewWindowRequestArgs)e).InputStream.AttachToWindow(preview));
      workItem.Events.Subscribe(VideoInputStreamEvents.RecordingFault, e => form.Text = ((RecordingFaultEventArgs)e).Message);
      // Attaching needs the stream to implement ISupportsVideoInputPreview and comes before
      // PrepareForRecording.
      form.Shown += (sender, e) =>
      {
        ((ISupportsVideoInputPreview)stream).AttachToWindow(preview);
        stream.PrepareForRecording();
        form.Text = stream.Status.ToString();
      };
      form.FormClosed += (sender, e) => stream.Dispose();
      Application.Run(form);
      return 0;
    }

    /// <summary>
    /// The WorkItem with the services the streams use, over the data folder.
    /// </summary>
    public static WorkItem CreateWorkItem(string dataFolder)
    {
      var actorService = new PersistentActorService();
      actorService.Add(new PersistentActor(ActorId));

      var workItem = new WorkItem();
      workItem.Services.Add<ILoggingService>(new LoggingService(dataFolder));
      workItem.Services.Add<IPersistenceService>(new PersistenceService(dataFolder));
      workItem.Services.Add<IRalroFenStateService>(new RalroFenStateService(SurveyName));
      workItem.Services.Add<IPersistentActorService>(actorService);
      return workItem;
    }

    public static CommonVideoStreamSettings CreateSettings(string deviceName)
    {
      // Each call starts from a new factory's DefaultSettings, which must be a
      // CommonVideoStreamSettings or the cast throws.
      var settings = (CommonVideoStreamSettings)new CommonVideoInputStreamFactory().DefaultSettings;
      settings.InputDevice = new VideoInputDevice(deviceName);
      settings.StreamName = StreamName;
      settings.ActorId = ActorId;
      return settings;
    }

    private static void AddButton(Form form, string text, Action action, IInputStream stream)
    {
      var button = new Button { Text = text, Dock = DockStyle.Top };
      // An InvalidOperationException from the action shows in the title instead of ending the
      // program; other exceptions propagate.
      button.Click += (sender, e) =>
      {
        try
        {
          action();
          form.Text = stream.Status.ToString();
        }
        catch (InvalidOperationException error)
        {
          form.Text = error.Message;
        }
      };
      form.Controls.Add(button);
    }
  }
}
