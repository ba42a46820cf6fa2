/*
 * Looks up actors by id; PersistentActorService throws on an unknown id.
 */
namespace ralrofen.services
{
  public interface IPersistentActorService
  {
    PersistentActor GetActor(string id);
  }
}
