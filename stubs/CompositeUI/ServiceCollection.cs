// Stand-in for the composite UI framework's service collection: services kept by their type.
namespace Microsoft.Practices.CompositeUI
{
  using System;
  using System.Collections.Generic;

  public class ServiceCollection
  {
    private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

    public void Add<T>(T service)
    {
      _services[typeof(T)] = service;
    }

    public T Get<T>(bool ensureExists)
    {
      object service;
      if (_services.TryGetValue(typeof(T), out service))
      {
        return (T)service;
      }
      if (ensureExists) throw new InvalidOperationException("Service not found: " + typeof(T).FullName);
      return default(T);
    }
  }
}
