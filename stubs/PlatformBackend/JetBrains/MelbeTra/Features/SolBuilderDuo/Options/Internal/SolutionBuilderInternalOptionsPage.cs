// Stand-in for the vendor platform's SolutionBuilderInternalOptionsPage: the solution builder's
// internal options, which a product's page embeds (the stand-in builder has none to show).
using JetBrains.Application.UI.Options;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Options.Internal
{
  public class SolutionBuilderInternalOptionsPage : BeSimpleOptionsPage
  {
    public SolutionBuilderInternalOptionsPage(Lifetime lifetime, OptionsSettingsSmartContext optionsSettingsSmartContext)
      : base(lifetime, null, optionsSettingsSmartContext)
    {
    }
  }
}
