// Stand-in for the vendor platform's ReformatAndCleanupMenuBuilder: the items of the menu of the
// cleanup at the caret: the action at its top, the reformat of the selection, the cleanup of the
// selection with each profile, and the configuring of the code style (the IDE's options dialog, not
// here, so none).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.Intentions;
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;

namespace JetBrains.MelbeTra.Intentions.ContextActions.Cleanup.ContextActionsMenuBuilders
{
  /// <summary>
  /// Build starts with the topmost action, adds a reformat item and one cleanup item per profile of
  /// the solution's settings when the two virtual checks allow, then the configure items, all at
  /// the permanent anchor. The reformat item uses the default reformat cleanup profile whatever
  /// format profile is passed.
  /// </summary>
  [ShellComponent]
  public class ReformatAndCleanupMenuBuilder : Feature.Services.CodeCleanup.ContextActionsMenuBuilders
  {
    public virtual IEnumerable<IntentionAction> Build(CleanupMenuBuildContext context, ICleanupOnSelectionAction topmostAction)
    {
      var anchor = BulbMenuAnchors.PermanentItem;
      var items = new List<IntentionAction> { new IntentionAction((IBulbAction)topmostAction, topmostAction.GetIconId(), anchor) };
      if (ShouldCreateFormattingActionForReindenting(context))
        items.Add(new IntentionAction(CreateFormatAction(context, "Reformat selection", CodeFormatProfile.DEFAULT), topmostAction.GetIconId(), anchor));
      if (ShouldCreateFormattingActionsWithAdditionalProfiles(context))
      {
        var solution = context.DataProvider.Solution;
        var settingsStore = solution.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.Smart(solution.ToDataContext()));
        foreach (var profile in solution.GetComponent<CodeCleanupSettingsComponent>().GetProfiles(settingsStore))
        {
          var action = CreateSpecificProfileCleanupSelectionAction(context, profile, null);
          items.Add(new IntentionAction((IBulbAction)action, action.GetIconId(), anchor));
        }
      }
      items.AddRange(CreateConfigureCodeStyleActions(context, anchor));
      return items;
    }

    protected virtual IBulbAction CreateFormatAction(CleanupMenuBuildContext context, string actionName, CodeFormatProfile profile) =>
      new ReformatAndCleanupSelectionAction(actionName,
        context.DataProvider.Solution.GetComponent<CodeCleanupSettingsComponent>().GetDefaultProfile(CodeCleanupService.DefaultProfileType.REFORMAT), context);

    protected virtual bool ShouldCreateFormattingActionForReindenting(CleanupMenuBuildContext context) => true;

    protected virtual bool ShouldCreateFormattingActionsWithAdditionalProfiles(CleanupMenuBuildContext context) => true;

    protected virtual IEnumerable<IntentionAction> CreateConfigureCodeStyleActions(CleanupMenuBuildContext context, IAnchor anchor) =>
      Enumerable.Empty<IntentionAction>();

    protected virtual ICleanupOnSelectionAction CreateSpecificProfileCleanupSelectionAction(CleanupMenuBuildContext context,
      CodeCleanupProfile profile, string overridenName) =>
      new ReformatAndCleanupSelectionAction(GetSpecificProfileActionText(profile, overridenName), profile, context);

    protected static string GetSpecificProfileActionText(CodeCleanupProfile profile, string overridenName) =>
      overridenName ?? $"Cleanup selection with '{profile.FullName}'";
  }
}
