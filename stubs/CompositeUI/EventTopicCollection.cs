// Stand-in for the composite UI framework's event topics: Publish calls each handler of the topic
// at once, on the caller's thread.
namespace Microsoft.Practices.CompositeUI
{
  using System;
  using System.Collections.Generic;

  public class EventTopicCollection
  {
    private readonly Dictionary<string, List<Action<EventArgs>>> _handlers = new Dictionary<string, List<Action<EventArgs>>>();

    public void Subscribe(string topic, Action<EventArgs> handler)
    {
      List<Action<EventArgs>> handlers;
      if (!_handlers.TryGetValue(topic, out handlers))
      {
        handlers = new List<Action<EventArgs>>();
        _handlers.Add(topic, handlers);
      }
      handlers.Add(handler);
    }

    public void Publish(string topic, EventArgs args)
    {
      List<Action<EventArgs>> handlers;
      if (_handlers.TryGetValue(topic, out handlers))
      {
        foreach (var handler in handlers.ToArray())
        {
          handler(args);
        }
      }
    }
  }
}
