/*
 * Keeps actors in memory, keyed by id.
 */
namespace ralrofen.services
{
  using System.Collections.Generic;

  public class PersistentActorService : IPersistentActorService
  {
    private readonly Dictionary<string, PersistentActor> _actors = new Dictionary<string, PersistentActor>();

    public void Add(PersistentActor actor)
    {
      // Dictionary.Add throws ArgumentException for a duplicate id.
      _actors.Add(actor.Id, actor);
    }

    public PersistentActor GetActor(string id)
    {
      // Throws KeyNotFoundException for an id never added.
      return _actors[id];
    }
  }
}
