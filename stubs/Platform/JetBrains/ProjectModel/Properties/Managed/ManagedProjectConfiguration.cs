// Stand-in for the vendor platform's managed project configuration: read from the evaluated
// properties of a .NET project for one target framework.
using System;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Properties.Managed
{
  public sealed class ManagedProjectConfiguration : IManagedProjectConfiguration, CSharp.ICSharpProjectConfiguration
  {
    public ManagedProjectConfiguration(TargetFrameworkId targetFrameworkId, IPropertiesCollection properties, System.Collections.Generic.ICollection<string> capabilities)
    {
      TargetFrameworkId = targetFrameworkId;
      PropertiesCollection = properties;
      CapabilitiesCollection = capabilities;
    }

    public System.Collections.Generic.ICollection<string> CapabilitiesCollection { get; }

    public TargetFrameworkId TargetFrameworkId { get; }
    public IPropertiesCollection PropertiesCollection { get; }
    public string Name => PropertiesCollection.GetReadOnlyValueSafe("Configuration");
    public string StartupObject => PropertiesCollection.GetReadOnlyValueSafe("StartupObject", string.Empty);
    public bool Optimize => string.Equals(PropertiesCollection.GetReadOnlyValueSafe("Optimize"), "true", StringComparison.OrdinalIgnoreCase);
    public bool DebugSymbols => string.Equals(PropertiesCollection.GetReadOnlyValueSafe("DebugSymbols"), "true", StringComparison.OrdinalIgnoreCase);
    public bool HasRunCommand => !string.IsNullOrEmpty(PropertiesCollection.GetReadOnlyValueSafe("RunCommand"));

    public ProjectOutputType OutputType =>
      PropertiesCollection.GetReadOnlyValueSafe("OutputType", "Library").ToLowerInvariant() switch
      {
        "exe" => ProjectOutputType.CONSOLE_EXE,
        "winexe" => ProjectOutputType.WIN_EXE,
        "library" => ProjectOutputType.LIBRARY,
        "module" => ProjectOutputType.MODULE,
        "appcontainerexe" => ProjectOutputType.APPCONTAINER_EXE,
        _ => ProjectOutputType.OTHER
      };
  }
}
