/*
 * Serializable settings fields shared by streams: the actor id and compression.
 */
namespace ralrofen.common
{
  using System;

  [Serializable()]
  public class InputStreamSettingsBase
  {
    public string ActorId { get; set; }
    public DataCompression Compression { get; set; }
  }
}
