/*
 * Defines an optimize-imports action as a code-cleanup run. It builds a throwaway profile that
 * enables only import cleanup for C#, VB and XAML. The base class runs whatever profile GetProfile
 * returns. Because SaveProfileAsRecentlyUsed is false, this ad-hoc profile is not saved as
 * recently used.
 */
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.VB.CodeCleanup;
using JetBrains.MelbeTra.Daemon.CSharp.CodeCleanup;
using JetBrains.MelbeTra.Daemon.Xaml.CodeCleanup;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Rider.Backend.Resources;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  [Action(typeof(Strings), "OptimizeImportsActionText")]
  public class RiderOptimizeImportsAction : CodeCleanupActionBase
  {
    protected override bool SaveProfileAsRecentlyUsed { get { return false; } }

    protected override CodeCleanupProfile GetProfile(CodeCleanupFilesCollector collector)
    {
      var solution = collector.Solution;
      // A null solution fails this assertion before any component lookup.
      Assertion.Assert(solution != null, "solution != null");
      // The profile starts empty, so every cleanup step not set below stays off.
      var codeCleanupProfile = solution.GetComponent<CodeCleanupSettingsComponent>().CreateEmptyProfile("RiderOptimizeImportsAction");
      
      // c#
      codeCleanupProfile.SetSetting(OptimizeUsings.OptimizeUsingsDescriptor, true);
      codeCleanupProfile.SetSetting(OptimizeUsings.EmbraceUsingsInRegionDescriptor, false);
      codeCleanupProfile.SetSetting(OptimizeUsings.RegionNameDescriptor, "");
      // Qualified references are shortened in the same C# pass.
      codeCleanupProfile.SetSetting(OptimizeUsings.SHORTEN_REFERENCE_STYLE_DESCRIPTOR, true);
      
      // vb
      codeCleanupProfile.SetSetting(OptimizeImports.OptimizeUsingsDescriptor, true);
      // VB references are shortened as well, matching the C# settings.
      codeCleanupProfile.SetSetting(OptimizeImports.ShortenReferencesDescriptor, true);
      
      // xaml
      codeCleanupProfile.SetSetting(XamlRemoveRedundantCodeDescriptors.RemoveRedundantNamespaceAlias, true);

      return codeCleanupProfile;
    }
  }
}
