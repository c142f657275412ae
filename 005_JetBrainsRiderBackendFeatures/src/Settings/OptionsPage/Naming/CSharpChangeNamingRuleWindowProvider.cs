/*
 * C# variant of the naming rule window provider: it handles elements whose presentation language
 * is C# and opens the options page under the page id passed to the base.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.Naming
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe), ZoneMarker(typeof(ILanguageCSharpZone))]
  public class CSharpChangeNamingRuleWindowProvider : ChangeNamingRuleWindowProviderBase<CSharpLanguage>
  {
    public CSharpChangeNamingRuleWindowProvider(ILogger logger) 
      : base(logger, "CSharpNamingStylePage3")
    {
    }
  }
}
