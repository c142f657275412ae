// Stand-in for the vendor platform's TechnologyDetails: a technology of a project, its kind and
// version.
namespace JetBrains.MelbeTra.Feature.Services.ChatContexts.Common
{
  public class TechnologyDetails
  {
    /// <summary>A technology known by its name alone.</summary>
    public TechnologyDetails(string name) { Name = name; }

    public TechnologyDetails(string name, TechnologyType type)
    {
      Name = name;
      Type = type;
    }

    public TechnologyDetails(string name, TechnologyType type, string version) : this(name, type) { Version = version; }

    public string Name { get; }
    public TechnologyType Type { get; }
    /// <summary>The version of the technology, null where the provider names none.</summary>
    public string Version { get; }

    public enum TechnologyType
    {
      ProgramFramework,
      BackendFramework,
      Framework,
      Language,
      Library,
      ClientFramework,
      AspNet,
      AspNetCore,
      Blazor,
      Console,
      Forms,
      Gestalt,
      GtkSharp,
      Maui,
      NUnit,
      Wpf,
      Xunit
    }
  }
}
