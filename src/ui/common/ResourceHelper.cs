/*
 * Looks up strings in this assembly's Security.ui.common.Strings resources; ResourceManager gives
 * null for a name it lacks.
 */
namespace ralrofen.ui.common
{
  using System.Resources;

  public static class ResourceHelper
  {
    private static readonly ResourceManager Resources = new ResourceManager("Security.ui.common.Strings", typeof(ResourceHelper).Assembly);

    public static string GetString(string name)
    {
      return Resources.GetString(name);
    }
  }
}
