// Stand-in for DirectShow: the file writer that SetOutputFileName gives. While its graph runs with
// a camera rendered into it, it holds the output file, which tells the format and how long it ran.
namespace DirectShowLib
{
  using System;
  using System.IO;

  public class FileWriter : IBaseFilter, IFileSinkFilter
  {
    private readonly string _fileName;
    private StreamWriter _writer;
    private DateTime _started;

    internal FileWriter(string fileName)
    {
      _fileName = fileName;
    }

    internal StandInCamera Source { get; set; }

    internal void Start()
    {
      if ((null != Source) && (null == _writer))
      {
        _writer = new StreamWriter(_fileName);
        _writer.WriteLine("{0}x{1} {2}-bit", Source.Format.Width, Source.Format.Height, Source.Format.BitCount);
        _started = DateTime.UtcNow;
      }
    }

    internal void Stop()
    {
      if (null != _writer)
      {
        _writer.WriteLine("{0} ms", (long)(DateTime.UtcNow - _started).TotalMilliseconds);
        _writer.Dispose();
        _writer = null;
      }
    }
  }
}
