/*
 * A code cleanup action whose profile is built on the fly for optimizing imports. It turns on
 * using or import optimization and reference shortening for C# and VB, and redundant namespace
 * alias removal for XAML.
 */
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.MelbeTra.Daemon.CSharp.CodeCleanup;
using JetBrains.MelbeTra.Daemon.Xaml.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.CSharp.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.VB.CodeCleanup;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  [Action(typeof(Strings), "OptimizeImportsActionText")]
  public class RiderOptimizeImportsAction : CodeCleanupActionBase
  {
    /// <summary>
    /// The generated profile is not recorded as the recently used cleanup profile.
    /// </summary>
    protected override bool SaveProfileAsRecentlyUsed => false;

    protected override CodeCleanupProfile GetProfile(CodeCleanupFilesCollector collector)
    {
      var codeCleanupService = collector.Solution.GetComponent<CodeCleanupSettingsComponent>();
      // Starting from an empty profile means only the settings set below are switched on.
      var profile = codeCleanupService.CreateEmptyProfile("RiderOptimizeImportsAction");

      // C#
      profile.SetSetting(OptimizeUsings.OptimizeUsingsDescriptor, true);
      profile.SetSetting(OptimizeUsings.EmbraceUsingsInRegionDescriptor, false);
      // Usings are not wrapped in a region, so the region name is left empty.
      profile.SetSetting(OptimizeUsings.RegionNameDescriptor, "");
      profile.SetSetting(OptimizeUsings.SHORTEN_REFERENCE_STYLE_DESCRIPTOR, true);

      // VB
      profile.SetSetting(OptimizeImports.OptimizeUsingsDescriptor, true);
      profile.SetSetting(OptimizeImports.ShortenReferencesDescriptor, true);

      // XAML
      profile.SetSetting(XamlRemoveRedundantCodeDescriptors.RemoveRedundantNamespaceAlias, true); 

      return profile;
    }
  }
}
