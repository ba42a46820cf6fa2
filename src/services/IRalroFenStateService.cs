/*
 * Gives the project name; Program's instance holds the survey name "Survey".
 */
namespace ralrofen.services
{
  public interface IRalroFenStateService
  {
    string ProjectName { get; }
  }
}
