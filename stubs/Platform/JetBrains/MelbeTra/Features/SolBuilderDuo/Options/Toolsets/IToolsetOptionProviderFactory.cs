// Stand-in for the vendor platform's IToolsetOptionProviderFactory: makes the choice of a build
// toolset that the toolset options show, in the order of their priority.
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Options.Toolsets
{
  public interface IToolsetOptionProviderFactory
  {
    ToolsetOptionProviderBase Create(Lifetime lifetime, IContextBoundSettingsStore optionsSettingsSmartContext, ISolution solution);
    int Priority { get; }
  }
}
