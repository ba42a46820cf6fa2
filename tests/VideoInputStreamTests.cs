namespace ralrofen.tests
{
  using System;
  using System.IO;
  using ralrofen.common;
  using ralrofen.input.video;
  using Xunit;

  public class VideoInputStreamTests
  {
    [Fact]
    public void FactoryCreatesIdleStream()
    {
      var dataFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
      var factory = new CommonVideoInputStreamFactory();
      using (var stream = factory.Create(Program.CreateWorkItem(dataFolder), Program.CreateSettings("Stand-in Camera")))
      {
        Assert.Equal(InputStreamStatus.Idle, stream.Status);
      }
    }
  }
}
