/*
 * VB variant of the naming rule window provider: it handles elements whose presentation language
 * is VB and opens the options page under the page id passed to the base.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi.VB;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.Naming
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe), ZoneMarker(typeof(ILanguageVBZone))]
  public sealed class VBChangeNamingRuleWindowProvider : ChangeNamingRuleWindowProviderBase<VBLanguage>
  {
    public VBChangeNamingRuleWindowProvider(ILogger logger) 
      : base(logger, "VBNamingStyle2")
    {
    }
  }
}
