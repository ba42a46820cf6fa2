namespace ralrofen.input.video
{
  using System;
  using System.Runtime.InteropServices;
  using System.Text.RegularExpressions;
  using System.Windows.Forms;

  using DirectShowLib;
  using ralrofen.common;
  using ralrofen.common.MediaUtilities;
  using ralrofen.services;
  using ralrofen.Infrastructure.Library;
  using log4net;
  using VideoResolution = ralrofen.common.VideoResolution;

  internal class VideoStreamCapture : IDisposable
  {
    /// <summary>
    /// The order tracks the graph lifecycle; NotInitialized is zero so a default value reads as not
    /// set up.
    /// </summary>
    private enum FilterGraphState
    {
      NotInitialized=0,
      Init,
      PreviewGraphStopped,
      PreviewGraphStarted,
      CaptureGraphStopped,
      CaptureGraphStarted

    }
    
    private readonly ILoggingService _loggingService;
    private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    private IGraphBuilder _graphBuilder = null; 
    private IBaseFilter _theDevice = null;
    private IBaseFilter _theMultiplexer = null;
    private IBaseFilter _vmrBase = null;
    private IVMRWindowlessControl9 _vmrControl = null;
    private readonly string _deviceName;
    /// <summary>
    /// One shared system reference clock for all capture instances.
    /// </summary>
    private static readonly IReferenceClock SystemClock = new SystemClock() as IReferenceClock;

    private IMediaControl _mediaControl;
    private ICaptureGraphBuilder2 _captureGraphBuilder;
    private IMediaEventEx _mediaEventEx;
    private CustomMessageUserControl _previewWindow;
    private FilterGraphState _filterGraphState;

    public VideoStreamCapture(VideoInputDevice inputDevice, VideoResolution deviceResolution, ILoggingService loggingService)
    {
      _loggingService = loggingService;
      _deviceName = inputDevice.Name;
      _captureGraphBuilder = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();

      // ConfigureDevice saves and restores the state around its work, so Init is what it leaves
      // behind.
      _filterGraphState = FilterGraphState.Init;
      ConfigureDevice(deviceResolution);
    }

    public void Dispose()
    {
      if (_loggingService != null)
        _loggingService.Debug("Invoking Dispose");

      // The graph is stopped before its filters are released; Stop does nothing if no graph is
      // running.
      Stop();

      if (_filterGraphState != FilterGraphState.NotInitialized)
      {
        ClearGraph();
      }
      
      if (null != _captureGraphBuilder)
      {
        if (Marshal.IsComObject(_captureGraphBuilder)) Marshal.ReleaseComObject(_captureGraphBuilder);
        _captureGraphBuilder = null;
      }

      _filterGraphState = FilterGraphState.NotInitialized;
    }

    public event Action RestartNeeded;

    /// <summary>
    /// The file that the last Start records into.
    /// </summary>
    public string OutputFileName { get; private set; }

    #region Nested types

    #endregion

    #region Public methods
    public bool HasValidPreviewWindow
    {
      get
      {
        bool result;
        if ((null != _previewWindow) && (!_previewWindow.IsDisposed))
        {
          result = true;
        }
        else
        {
          // A fresh control is made here so the graph never renders into a disposed window.
          var newPreviewWindow = new CustomMessageUserControl();
          Stop();
          CreatePreviewGraph(newPreviewWindow);
          // CreatePreviewGraph always assigns _previewWindow, so this is true unless it throws.
          result = null != _previewWindow;
        }

        return result;
      }
    }
    
    /// <summary>
    /// Creates the preview graph.
    /// </summary>
    /// <param name="previewWindow">The graph's preview window.</param>
    public void CreatePreviewGraph(Control previewWindow = null)
    {
      // Is this only to be used as a stopped graph creator
      if (FilterGraphState.CaptureGraphStarted == _filterGraphState)
      {
        // Stop capture graph and build preview graph
        Stop();
      }

      // Only a new or stopped capture graph gets a new renderer; from other states the existing
      // _vmrBase is used again.
      if (FilterGraphState.Init == _filterGraphState || FilterGraphState.CaptureGraphStopped == _filterGraphState)
      {
        // Create a new graph using the current state
        if (previewWindow == null)
        {
          _previewWindow = new CustomMessageUserControl();
          // A control made here has no owner to size it, so its resize workaround is turned on.
          _previewWindow.WorkaroundResize = true;
        }
        else
          _previewWindow = (CustomMessageUserControl)previewWindow;

        // Handlers are added on every call, so a control passed again gets them more than once.
        _previewWindow.Resize += OnPreviewWindowResize;
        _previewWindow.Paint += OnPreviewWindowPaint;
        _previewWindow.AddDisplayChangedHandler(OnPreviewWindowDisplayChange);

        _mediaControl = (IMediaControl)_graphBuilder; // For intializing and stopping
        _vmrBase = (IBaseFilter)new VideoMixingRenderer9();
        ((IVMRFilterConfig9)_vmrBase).SetRenderingMode(VMR9Mode.Windowless);
        _graphBuilder.AddFilter(_vmrBase, "Video Mixing Renderer 9");
        // The renderer is added to the graph before the preview pin is rendered to it.
        _captureGraphBuilder.RenderStream(PinCategory.Preview, MediaType.Video, _theDevice, null, _vmrBase);
      }
      else
      {
        // Create a new graph useing the previous state
        if (previewWindow == null)
        {
          _previewWindow = new CustomMessageUserControl();
          _previewWindow.WorkaroundResize = true;
        }
        else
          _previewWindow = (CustomMessageUserControl)previewWindow;

        _previewWindow.Resize += OnPreviewWindowResize;
        _previewWindow.Paint += OnPreviewWindowPaint;
        _previewWindow.AddDisplayChangedHandler(OnPreviewWindowDisplayChange);

        _captureGraphBuilder.RenderStream(PinCategory.Preview, MediaType.Video, _theDevice, null, _vmrBase);
      }

      // In windowless mode the renderer draws through the caller's window, so position and
      // clipping must be set before Run.
      _vmrControl = (IVMRWindowlessControl9)_vmrBase;

      bool fSet = (0 == _vmrControl.SetVideoPosition(null, MediaUtilities.ToRectangle(_previewWindow.ClientRectangle)));
      fSet = (0 == _vmrControl.SetVideoClippingWindow(_previewWindow.Handle)) && fSet;
      Debug.Assert(0 == _vmrControl.SetAspectRatioMode(VMR9AspectRatioMode.LetterBox));

      int size;
      Debug.Assert(0 == _mediaControl.Run());
      Debug.Assert(0 == _vmrControl.GetNativeVideoSize(out size, out size, out size, out size));
      // Resize is called directly so the video fits the window once, before any real resize event.
      OnPreviewWindowResize(_previewWindow, null);

      _filterGraphState = FilterGraphState.PreviewGraphStarted;
    }

    /// <summary>
    /// Stop the preview graph and build a record graph.
    /// </summary>
    /// <param name="outputFileName">Target file.</param>
    public void CreateFileCaptureGraph(string outputFileName)
    {
      var mediaControl = (IMediaControl)_graphBuilder;

      if (FilterGraphState.PreviewGraphStarted == _filterGraphState)
      {
        // The renderer is removed before the graph is stopped, so the capture branch does not also
        // feed the preview window.
        _previewWindow.RemoveDisplayChangedHandler();

        _graphBuilder.RemoveFilter(_vmrBase);
        if (Marshal.IsComObject(_vmrBase)) Marshal.ReleaseComObject(_vmrBase);
        _vmrBase = null;
        _vmrControl = null;

        mediaControl.Stop();
      }
      // Build the graph for recording
      IFileSinkFilter fileSink;
      // SetOutputFileName creates the AVI mux, returned in _theMultiplexer, and capture is then
      // rendered into it.
      _captureGraphBuilder.SetOutputFileName(MediaSubType.Avi, outputFileName, out _theMultiplexer, out fileSink);
      _captureGraphBuilder.RenderStream(PinCategory.Capture, MediaType.Video, _theDevice, null, _theMultiplexer);

      // Start the graph
      mediaControl.Run();
      _mediaEventEx = _graphBuilder as IMediaEventEx;
      Debug.Assert(_mediaEventEx != null);
      // Graph events are posted as window messages to the preview control, so the handle must
      // exist and outlive the capture.
      _mediaEventEx.SetNotifyWindow(_previewWindow.Handle, (int)VideoWizardForm.WindowsMessage.FilterGraphEvent, IntPtr.Zero);

      _filterGraphState = FilterGraphState.CaptureGraphStarted;
    }

    /// <summary>
    /// Invokes all the steps to start a capture
    /// </summary>
    public void Start()
    {
      // Starts only from a running preview graph; in any other state it does nothing and the
      // stream still reports recording.
      if (_filterGraphState == FilterGraphState.PreviewGraphStarted)
      {
        if (_loggingService != null)
          _loggingService.Debug("VideoCapturePage.RecordBtn_Click");

        // Create output file name
        var outputFileName = _loggingService.GetLogFolderPath() + "\\Video_" + Guid.NewGuid() + ".avi";
        OutputFileName = outputFileName;
        
        // Create a file capture graph
        CreateFileCaptureGraph(outputFileName);
      }
    }

    /// <summary>
    /// Stops the running capture or preview graph
    /// </summary>
    public void Stop()
    {
      // Stopped or uninitialized graphs fall through, so repeated calls are harmless.
      switch (_filterGraphState)
      {
        case FilterGraphState.CaptureGraphStarted:
          ((IMediaControl)_graphBuilder).Stop();
          _filterGraphState = FilterGraphState.CaptureGraphStopped;
          break;
        case FilterGraphState.PreviewGraphStarted:
          ((IMediaControl)_graphBuilder).Stop();
          _filterGraphState = FilterGraphState.PreviewGraphStopped;
          break;
      }
    }

    #endregion //Public methods

    #region Protected methods

    /// <summary>
    /// Called when [preview window resize].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnPreviewWindowResize(object sender, System.EventArgs args)
    {
      if (null != _vmrControl)
      {
        _vmrControl.SetVideoPosition(null, MediaUtilities.ToRectangle(_previewWindow.ClientRectangle));
      }
    }

    /// <summary>
    /// Handles the paint event of the PreviewWindow control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="args">The <see cref="System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
    private void OnPreviewWindowPaint(object sender, PaintEventArgs args)
    {
      if (null != _vmrControl)
      {
        // The device context must be released after the repaint, or the Graphics object stays
        // locked.
        var hdc = args.Graphics.GetHdc();
        _vmrControl.RepaintVideo(_previewWindow.Handle, hdc);
        args.Graphics.ReleaseHdc(hdc);
      }
    }

    /// <summary>
    /// Repaint the video window. Call this method when DisplayChange messages are intercepted within the caller
    /// </summary>
    /// <param name="m">The <see cref="System.Windows.Forms.Message"/> instance containing the event data.</param>
    private void OnPreviewWindowDisplayChange(Message m)
    {
      const int WmDisplaychange = 0x7E;
      //let the m_vmr9 know so the it can repaint the video window...
      //  otherwise if a user moves the video window to another display
      //  the video wont be refreshed and will show up garbled on the 
      //  new display...
      if ((m.Msg == WmDisplaychange) && (null != _vmrControl))
      {
        _vmrControl.DisplayModeChanged();
      }
    }

    private void OnDirectShowEventNotification(Message msg)
    {
      if (null != _mediaEventEx)
      {
        EventCode code = 0;
        IntPtr p1, p2;

        // A timeout of zero drains queued events without blocking; each event's parameters must be
        // freed or they leak.
        while (0 == _mediaEventEx.GetEvent(out code, out p1, out p2, 0))
        {
          // For now just call Free for all events, but individual events
          // may require more processing
          Debug.Write(String.Format("IMediaEvent: code={0} p1=0x{1}, p2=0x{2}\n", code, p1.ToString("X8"), p2.ToString("X8")));
          _mediaEventEx.FreeEventParams(code, p1, p2);
        }
      }
    }
    #endregion //Protected methods

    #region Private methods

    /// <summary>
    /// Gets the stream media type for resolution.
    /// </summary>
    /// <param name="streamConfig">The stream config.</param>
    /// <param name="resolution">The resolution.</param>
    /// <returns></returns>
    private static AMMediaType GetStreamMediaTypeForResolution(IAMStreamConfig streamConfig, VideoResolution resolution)
    {
      {
        int count, size;
        Debug.Assert(0 == streamConfig.GetNumberOfCapabilities(out count, out size));
        Debug.Assert(size == Marshal.SizeOf(typeof(VideoStreamConfigCaps)));
      }
      var width = resolution.Width;
      var height = resolution.Height;

      AMMediaType result = null;
      var scc = new VideoStreamConfigCaps();
      var color_count = 0;

      // No upper bound: the loop ends only when GetStreamCaps returns no media type, once the
      // index passes the last capability.
      for (var i = 0; ; ++i)
      {
        AMMediaType amt;
        // Unmanaged memory is allocated for each capability and freed on every path.
        var pScc = MediaUtilities.GetMemUnmanaged(scc);

        var hr = streamConfig.GetStreamCaps(i, out amt, pScc);
        if (null == amt)
        {
          // We hit a null which means GetStreamCaps has failed
          MediaUtilities.FreeMemUnmanaged(pScc);
          break;
        }
        else if (0 != hr)
        {
          // Free the pointer memory because the method failed
          MediaUtilities.FreeMemUnmanaged(pScc);
          DsUtils.FreeAMMediaType(amt);
          continue;
        }
        // We should have valid data at this point
        // Retrieve the pointer data from memory
        MediaUtilities.GetMemObject(scc, pScc);
        MediaUtilities.FreeMemUnmanaged(pScc);

        // A range match is taken only while color_count is still zero, so the first matching
        // capability wins, whatever the color checks below set.
        if ((amt.majorType == MediaType.Video) && (scc.MinOutputSize.Width <= width)
          && (scc.MinOutputSize.Height <= height) && (scc.MaxOutputSize.Width >= width)
          && (scc.MaxOutputSize.Height >= height) && (color_count == 0))
        {
          // Free the previous result if we have one
          if (null != result)
          {
            DsUtils.FreeAMMediaType(result);
            result = null;
          }
          result = amt;
          // Now we are looking for a valid color for the selected resolution
          var vih = (VideoInfoHeader)Marshal.PtrToStructure(amt.formatPtr, typeof(VideoInfoHeader));
          switch (vih.BmiHeader.BitCount)
          {
            case 32:
            case 24:
              // I've added option 1 and 2 because my device also supports the common YUV but they dont appear to be as good
              //  as RGB >__<
              color_count = vih.BmiHeader.BitCount + (int)Resolution.VideoColorRqst.BitCount32;
              break;

            case 12:
              {
                if (BitmapCompressionMode.YUYV.Equals(vih.BmiHeader.Compression))
                {
                  color_count = (int)Resolution.VideoColorRqst.BitCount12 + 1;
                }
                else if (BitmapCompressionMode.I420.Equals(vih.BmiHeader.Compression))
                {
                  color_count = (int)Resolution.VideoColorRqst.BitCount12 + 2;
                }
                break;
              }
            case 16:
              if ((BitmapCompressionMode.BitFields.Equals(vih.BmiHeader.Compression))
                || (BitmapCompressionMode.RGB.Equals(vih.BmiHeader.Compression)))
              {
                color_count = (int)Resolution.VideoColorRqst.BitCount16+1;
              }  
              break;
            default:
              color_count = (int)Resolution.VideoColorRqst.BitCount12;
              break;
          }
        }
        if ((IntPtr.Zero == amt.formatPtr) || (amt.formatSize != Marshal.SizeOf(typeof(VideoInfoHeader))))
        {
          // A kept result is never freed here; the caller frees it after SetFormat.
          if (result != amt) DsUtils.FreeAMMediaType(amt);   // Clean up the media type unless it is kept as the result
          continue;
        }
        if (result != amt) DsUtils.FreeAMMediaType(amt);   // Clean up the media type unless it is kept as the result
      }

      return result;
    }

    private void ConfigureDevice(VideoResolution resolution)
    {
      // ClearGraph recreates the graph, so the builder must be pointed at the new one before any
      // filter is added.
      var tempFilterGraphState = _filterGraphState;
      ClearGraph();
      _filterGraphState = FilterGraphState.Init;
      _captureGraphBuilder.SetFiltergraph(_graphBuilder);

      // add the stream's main filter to the graph
      var devices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
      foreach (var device in devices)
      {
        // Devices are matched by friendly name only; with none matching, _theDevice stays null and
        // FindInterface below fails.
        if (_deviceName.Equals(device.Name))
        {
          ((IFilterGraph2)_graphBuilder).AddSourceFilterForMoniker(device.Mon, null, device.Name, out _theDevice);
          break;
        }
      }

      // Find the stream config interface
      object streamConfigObject;
      _captureGraphBuilder.FindInterface(PinCategory.Capture, MediaType.Video, _theDevice, typeof(IAMStreamConfig).GUID,
                                         out streamConfigObject);
      var streamConfig = streamConfigObject as IAMStreamConfig;

      if (streamConfig == null)
      {
        // The constructor throws here, so a missing or renamed device stops stream creation.
        throw new NotSupportedException("Unable to access video capture device stream configuration");
      }
      
      // Look for desired resolution
      var format = GetStreamMediaTypeForResolution(streamConfig, resolution);
      if (null == format)
      {
        throw new NotSupportedException("Desired resolution is not supported");
      }

      // The format is set before any pin is connected, while the device is configured.
      streamConfig.SetFormat(format);
      DsUtils.FreeAMMediaType(format);

      // Restore graph state
      _filterGraphState = tempFilterGraphState;

    }

    /// <summary>
    /// Only the multiplexer, renderer and device filter are released; the renderer's control
    /// interface is just dropped.
    /// </summary>
    private void ClearGraph()
    {
      if (null != _theMultiplexer)
      {
        if (Marshal.IsComObject(_theMultiplexer)) Marshal.ReleaseComObject(_theMultiplexer);
        _theMultiplexer = null;
      }
      if (null != _vmrControl)
      {
        _vmrControl = null;
      }
      if (null != _vmrBase)
      {
        if (Marshal.IsComObject(_vmrBase)) Marshal.ReleaseComObject(_vmrBase);
        _vmrBase = null;
      }
      if (null != _theDevice)
      {
        if (Marshal.IsComObject(_theDevice)) Marshal.ReleaseComObject(_theDevice);
        _theDevice = null;
      }
      if (null != _graphBuilder)
      {
        if (Marshal.IsComObject(_graphBuilder)) Marshal.ReleaseComObject(_graphBuilder);
        _graphBuilder = null;
      }

      // Always leaves a new empty graph, so callers can add filters at once after clearing.
      _graphBuilder = (IGraphBuilder)new FilterGraph();
    }
    #endregion //Private methods
  }
}
