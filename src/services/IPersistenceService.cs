/*
 * Creates temporary files and stored survey parts, the latter named by survey, actor, stream,
 * extension, mode and time stamp.
 */
namespace ralrofen.services
{
  using ralrofen.common;

  public interface IPersistenceService
  {
    string CreateTemporaryFile(string extension);
    ISurveyPersistentPart CreatePersistentInputPart(string surveyName, PersistentActor actor, string streamName,
      string extension, SurveyDataPersistenceMode mode, TimeStamp timeStamp);
  }
}
