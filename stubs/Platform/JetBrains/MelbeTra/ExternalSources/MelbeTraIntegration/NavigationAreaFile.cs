// Stand-in for the vendor platform's file of a navigation area: the external file of an assembly.
namespace JetBrains.MelbeTra.ExternalSources.MelbeTraIntegration
{
  public class NavigationAreaFile
  {
    public NavigationAreaFile(string assemblyName) => AssemblyName = assemblyName;

    public string AssemblyName { get; }
  }
}
