/*
 * An actor known by its id, the key PersistentActorService stores it under.
 */
namespace ralrofen.services
{
  public class PersistentActor
  {
    public readonly string Id;

    public PersistentActor(string id)
    {
      Id = id;
    }
  }
}
