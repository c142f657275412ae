/*
 * Options page shown inline under the solution builder's general page. Under an Internal header,
 * it embeds the internal solution builder options. Its constructor gives the base page a settings
 * context built from the supplied context's store, its unchanged snapshot, the lifetime and the
 * optional solution.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Options.Internal;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.SolutionBuilder
{
  [OptionsPage(PID, PID, null, ParentId = "SolutionBuilderGeneralOptionsPage", NestingType = OptionPageNestingType.Inline)]
  public class RiderSolutionBuilderPage : BeSimpleOptionsPage
  {
    [PublicAPI] public const string PID = "Rider.optionspages.Builder";

    /// <summary>
    /// The solution may be left null; it is passed unchanged to the helper that builds the context.
    /// </summary>
    public RiderSolutionBuilderPage(Lifetime lifetime, OptionsPageContext optionsPageContext, [NotNull] OptionsSettingsSmartContext optionsSettingsSmartContext, [NotNull] IComponentContainer parent, ISolution solution = null)
      : base(lifetime, optionsPageContext, GetOptionsSettingsSmartContextForSolutionIfAvailable(
        optionsSettingsSmartContext,
        optionsSettingsSmartContext.StoreOptionsTransactionContext.SettingsStore,
        lifetime,
        solution,
        optionsSettingsSmartContext.StoreUnchangedSnapshotContext), false)
    {
      AddHeader("Internal");
      // Passes the OptionsSettingsSmartContext property rather than the constructor argument, so
      // the embedded page works against the context the base page was given.
      this.EmbedPage<SolutionBuilderInternalOptionsPage>(lifetime, OptionsSettingsSmartContext, parent, 0);
    }

    public override OptionsPageKeywords GetKeywords()
    {
      // Keeps the base keywords and adds four fixed terms, so searches for .net, dotnet, core or
      // sdk also reach this page.
      return new OptionsPageKeywords(new List<OptionsPageKeyword>(base.GetKeywords().Keywords)
      {
        new OptionsPageKeyword(".net"),
        new OptionsPageKeyword("dotnet"),
        new OptionsPageKeyword("core"),
        new OptionsPageKeyword("sdk")
      });
    }
  }
}
