// Stand-in for the composite UI framework's WorkItem: a container of services and event topics.
namespace Microsoft.Practices.CompositeUI
{
  public class WorkItem
  {
    private readonly ServiceCollection _services = new ServiceCollection();
    private readonly EventTopicCollection _events = new EventTopicCollection();

    public ServiceCollection Services
    {
      get { return _services; }
    }

    public EventTopicCollection Events
    {
      get { return _events; }
    }
  }
}
