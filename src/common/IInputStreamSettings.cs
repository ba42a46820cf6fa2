/*
 * Settings a factory's Create takes; Program sets ActorId to the actor its actor service holds.
 */
namespace ralrofen.common
{
  public interface IInputStreamSettings
  {
    string ActorId { get; set; }
    bool SourceEquals(IInputStreamSettings settings);
    IInputStreamSettings DeepCopy();
    IInputStreamFactory Factory { get; }
    string Name { get; }
    string Extension { get; }
  }
}
