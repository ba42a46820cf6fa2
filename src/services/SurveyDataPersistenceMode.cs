/*
 * Whether a persisted input part is a file or a marker.
 */
namespace ralrofen.services
{
  public enum SurveyDataPersistenceMode
  {
    File,
    Marker
  }
}
