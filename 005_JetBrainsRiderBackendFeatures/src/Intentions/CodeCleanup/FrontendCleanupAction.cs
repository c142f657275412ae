/*
 * A bulb menu action that runs code cleanup on the current selection through the frontend. Execute
 * uses the profile given to the constructor, then falls back to the context's silent profile, and
 * otherwise lets the user choose a profile. The chosen profile is then handed to the solution's
 * cleanup service.
 */
using System;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.Intentions.ContextActions.Cleanup;
using JetBrains.Rider.Backend.Features.Intentions.CodeCleanup.Nova;
using JetBrains.TextControl;
using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Features.Intentions.CodeCleanup;

public class FrontendCleanupAction(
  IconId? iconId,
  string text,
  CodeCleanupProfile? profile,
  ContextActionsMenuBuilders.CleanupMenuBuildContext context)
  : BulbActionBase, ICleanupOnSelectionAction
{
  public override string Text => text;

  /// <summary>
  /// Without an explicit icon, the cleanup options page icon is shown.
  /// </summary>
  public IconId GetIconId() => iconId ?? AlteringFeatuThemedIcons.CodeCleanupOptionPage.Id;

  protected override Action<ITextControl> ExecutePsiTransaction(ISolution solution, JetBrains.Application.Progress.IProgressIndicator progress)
  {
    // Execute is overridden directly, so this transaction path throws if it is ever reached.
    throw new InvalidOperationException();
  }

  public override void Execute(ISolution solution, ITextControl textControl)
  {
    var currentProfile = profile ?? context.GetSilentProfile();
    if (currentProfile != null)
    {
      DoCleanup(solution, textControl, currentProfile);
    }
    else
    {
      // The first callback does nothing; the second runs the cleanup with whichever profile the
      // user picks.
      ReformatAndCleanupSelectionAction.DoWithProfileChoosing(context, solution, _ => { },
          profile1 => { DoCleanup(solution, textControl, profile1); });
    }
  }

  private void DoCleanup(ISolution solution, ITextControl textControl, CodeCleanupProfile currentProfile)
  {
    solution.GetComponent<RiderCodeCleanupService>().RunCleanupForSelectionOnFrontend(currentProfile, null);
  }
}
