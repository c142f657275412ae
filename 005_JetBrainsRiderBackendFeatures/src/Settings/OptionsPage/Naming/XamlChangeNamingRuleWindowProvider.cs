/*
 * XAML variant of the naming rule window provider: it handles elements whose presentation language
 * is XAML and opens the options page under the page id passed to the base.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi.Xaml;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.Naming
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe), ZoneMarker(typeof(ILanguageXamlZone))]
  public sealed class XamlChangeNamingRuleWindowProvider : ChangeNamingRuleWindowProviderBase<XamlLanguage>
  {
    public XamlChangeNamingRuleWindowProvider(ILogger logger) 
      : base(logger, "Xaml.Naming")
    {
    }
  }
}
