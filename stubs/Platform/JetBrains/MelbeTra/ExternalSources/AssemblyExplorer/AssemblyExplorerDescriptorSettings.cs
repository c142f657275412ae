// Stand-in for the vendor platform's AssemblyExplorerDescriptorSettings: the settings of the assembly explorer's tree.
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer
{
  public class AssemblyExplorerDescriptorSettings
  {
    public AssemblyExplorerDescriptorSettings(Lifetime lifetime, ISettingsStore settingsStore, ISolution solution) { }

    /// <summary>Whether the explorer shows the newer tree of its nodes.</summary>
    public virtual bool UseNewTree => false;
  }
}
