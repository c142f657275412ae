// Stand-in for the vendor platform's TechnologyDetails: a technology of a project and its kind.
namespace JetBrains.MelbeTra.Feature.Services.ChatContexts.Common
{
  public sealed class TechnologyDetails
  {
    public TechnologyDetails(string name, TechnologyType type)
    {
      Name = name;
      Type = type;
    }

    public string Name { get; }
    public TechnologyType Type { get; }

    public enum TechnologyType
    {
      ProgramFramework,
      BackendFramework,
      Language,
      Library
    }
  }
}
