// Stand-in for the vendor platform's IManagedProjectConfiguration: the configuration of a .NET project.
namespace JetBrains.ProjectModel.Properties.Managed
{
  public interface IManagedProjectConfiguration : IProjectConfiguration
  {
    ProjectOutputType OutputType { get; }
    /// <summary>The configuration's name (its Configuration property, as Debug).</summary>
    string Name { get; }
    string StartupObject { get; }
    /// <summary>Whether the compiler optimizes the code (its Optimize property).</summary>
    bool Optimize { get; }
    /// <summary>Whether MSBuild says how to run the project (its RunCommand property).</summary>
    bool HasRunCommand { get; }
    /// <summary>The project's capabilities (MSBuild's ProjectCapability items).</summary>
    System.Collections.Generic.ICollection<string> CapabilitiesCollection { get; }
  }
}
