/*
 * Holds the project name given at construction; only the constructor sets it.
 */
namespace ralrofen.services
{
  public class RalroFenStateService : IRalroFenStateService
  {
    public RalroFenStateService(string projectName)
    {
      ProjectName = projectName;
    }

    public string ProjectName { get; private set; }
  }
}
