/*
 * Describes one kind of input stream and creates it; the WorkItem supplies services, and settings
 * starting from DefaultSettings choose the source.
 */
namespace ralrofen.common
{
  using Microsoft.Practices.CompositeUI;

  public interface IInputStreamFactory
  {
    string Tag { get; }
    string Name { get; }
    string Description { get; }
    AllowedActors AllowedActors { get; }
    IInputStreamSettings DefaultSettings { get; }
    IInputStream Create(WorkItem workItem, IInputStreamSettings settings);
  }
}
