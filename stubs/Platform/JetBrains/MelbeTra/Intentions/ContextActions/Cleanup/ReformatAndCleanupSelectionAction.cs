// Stand-in for the vendor platform's ReformatAndCleanupSelectionAction: cleans up the selection of
// the file at the caret with a profile (the one given, else the silent cleanup's); the choice of a
// profile is the IDE's dialog, which is not here, so without a profile nothing is chosen.
using System;
using JetBrains.Application.Progress;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.TextControl;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Intentions.ContextActions.Cleanup
{
  public class ReformatAndCleanupSelectionAction : BulbActionBase, ICleanupOnSelectionAction
  {
    private readonly string myText;
    private readonly CodeCleanupProfile myProfile;
    private readonly Feature.Services.CodeCleanup.ContextActionsMenuBuilders.CleanupMenuBuildContext myContext;

    public ReformatAndCleanupSelectionAction(string text, CodeCleanupProfile profile, Feature.Services.CodeCleanup.ContextActionsMenuBuilders.CleanupMenuBuildContext context)
    {
      myText = text;
      myProfile = profile;
      myContext = context;
    }

    public override string Text => myText;

    public IconId GetIconId() => AlteringFeatuThemedIcons.CodeCleanupOptionPage.Id;

    protected override Action<ITextControl> ExecutePsiTransaction(ISolution solution, IProgressIndicator progress)
    {
      var profile = myProfile ?? myContext.GetSilentProfile();
      if (profile != null)
        Cleanup(solution, profile);
      else
        DoWithProfileChoosing(myContext, solution, _ => { }, chosen => Cleanup(solution, chosen));
      return null;
    }

    private void Cleanup(ISolution solution, CodeCleanupProfile profile)
    {
      var dataProvider = myContext.DataProvider;
      var projectFile = dataProvider.SourceFile.ToProjectFile();
      if (projectFile == null) return;
      var range = dataProvider.DocumentSelection.TextRange;
      CodeCleanupRunner.CleanupFiles(CodeCleanupFilesCollector.Create(solution, new[] { projectFile }, _ => new[] { range }), profile, false);
    }

    /// <summary>
    /// Asks the user for a profile (the first action is told of the dialog's choice to make it the
    /// silent one), then runs the second with it; the dialog is the IDE's, not here: nothing is chosen.
    /// </summary>
    public static void DoWithProfileChoosing(Feature.Services.CodeCleanup.ContextActionsMenuBuilders.CleanupMenuBuildContext context, ISolution solution,
      Action<CodeCleanupProfile> onSilentProfileChosen, Action<CodeCleanupProfile> withProfile)
    {
    }
  }
}
