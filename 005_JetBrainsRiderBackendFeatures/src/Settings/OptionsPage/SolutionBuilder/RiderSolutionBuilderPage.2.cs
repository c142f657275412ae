/*
 * Adds an options page under SolutionBuilderGeneralOptionsPage that shows an "Internal" header
 * followed by the embedded SolutionBuilderInternalOptionsPage. The ZoneMarker requiring
 * IInternalVisibilityZone limits this namespace's components to that zone.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Options.Internal;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.SolutionBuilder
{
  [OptionsPage(PID, "Rider.optionspages.Builder", null, ParentId = "SolutionBuilderGeneralOptionsPage",
    NestingType = OptionPageNestingType.OnlyFromSameBranding, IsAlignedWithParent = true)]
  public class RiderSolutionBuilderPage : BeSimpleOptionsPage
  {
    /// <summary>
    /// The new modifier hides the base class's PID, and the same string is the page ID in the
    /// attribute.
    /// </summary>
    [PublicAPI] public new const string PID = "Rider.optionspages.Builder";

    public RiderSolutionBuilderPage(Lifetime lifetime, OptionsPageContext optionsPageContext,
      [NotNull] OptionsSettingsSmartContext optionsSettingsSmartContext,
      [NotNull] JetBrains.Application.Components.IComponentContainer parent, ISolution solution = null)
      : base(lifetime, optionsPageContext,
        GetOptionsSettingsSmartContextForSolutionIfAvailable(optionsSettingsSmartContext,
          optionsSettingsSmartContext.StoreOptionsTransactionContext.SettingsStore, lifetime, solution,
          optionsSettingsSmartContext.StoreUnchangedSnapshotContext))
    {
      AddHeader("Internal");
      // The call passes the page's OptionsSettingsSmartContext property, not the constructor
      // argument. The embedded page then uses the context set up by the base constructor call,
      // which is tied to the solution when one is given.
      this.EmbedPage<SolutionBuilderInternalOptionsPage>(lifetime, OptionsSettingsSmartContext, parent, 0);
    }
    
    public override OptionsPageKeywords GetKeywords()
    {
      // Adds four extra search terms to the base keywords, so searching for ".net", "dotnet",
      // "core" or "sdk" finds this page.
      return new OptionsPageKeywords(new List<OptionsPageKeyword>(base.GetKeywords().Keywords)
      {
        new OptionsPageKeyword(".net"),
        new OptionsPageKeyword("dotnet"),
        new OptionsPageKeyword("core"),
        new OptionsPageKeyword("sdk"),
      });
    }
  }
  
  [ZoneMarker]
  public class ZoneMarker : IRequire<IInternalVisibilityZone>
  {
  }
}
