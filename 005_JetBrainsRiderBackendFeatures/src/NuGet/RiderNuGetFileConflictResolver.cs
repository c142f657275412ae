/*
 * Shows a NuGet file-conflict prompt with four Yes/No choices and blocks the calling thread until
 * the dialog closes, then returns the chosen action. The dialog is built here, but showing it is
 * queued through the shell locks under the component's lifetime. Its close callback terminates a
 * session lifetime, and the caller polls that lifetime to know when to return. "To all" answers
 * are also written to the NuGet options.
 */
using System.Threading;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.BeUtilEx;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Options;
using JetBrains.ProjectModel.NuGet.ProjectManagement;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [SolutionComponent]
  public class RiderNuGetFileConflictResolver : NuGetFileConflictResolver
  {
    private readonly Lifetime myLifetime;
    private readonly IShellLocks myLocks;
    private readonly IDialogHost myDialogHost;
    private readonly NuGetOptionsProvider myOptionsProvider;

    public RiderNuGetFileConflictResolver(Lifetime lifetime, IShellLocks locks, IDialogHost dialogHost, NuGetOptionsProvider optionsProvider)
    {
      myLifetime = lifetime;
      myLocks = locks;
      myDialogHost = dialogHost;
      myOptionsProvider = optionsProvider;
    }
    
    public override global::NuGet.ProjectManagement.FileConflictAction ShowFileConflictResolution(string message)
    {
      // The session lifetime is created separately from the component lifetime so that closing
      // this single dialog ends its button handlers, its advice and the wait loop.
      var sessionId = Lifetime.Define(Lifetime.Eternal);
      var resultLifetime = sessionId.Lifetime;
      var grid = BeControls.GetGrid()
        .WithDescription(message, resultLifetime);

      // Stays PromptUser if the dialog is closed without pressing any of the four buttons.
      var resolution = global::NuGet.ProjectManagement.FileConflictAction.PromptUser;
      var dialog = grid.InDialog(Strings.FileConflict_Caption, "")
        .WithCustomButton(Strings.Yes_Text, resultLifetime, () => resolution = global::NuGet.ProjectManagement.FileConflictAction.Overwrite)
        .WithCustomButton(Strings.YesToAll_Text, resultLifetime, () => resolution = global::NuGet.ProjectManagement.FileConflictAction.OverwriteAll)
        .WithCustomButton(Strings.No_Text, resultLifetime, () => resolution = global::NuGet.ProjectManagement.FileConflictAction.Ignore)
        .WithCustomButton(Strings.NoToAll_Text, resultLifetime, () => resolution = global::NuGet.ProjectManagement.FileConflictAction.IgnoreAll);
      
      // Only the two "to all" answers are stored in the options provider; Overwrite and Ignore
      // apply to this conflict alone.
      dialog.Result.Change.Advise(resultLifetime, v =>
      {
        if (resolution == global::NuGet.ProjectManagement.FileConflictAction.IgnoreAll
            || resolution == global::NuGet.ProjectManagement.FileConflictAction.OverwriteAll)
        {
          myOptionsProvider.FileConflictAction.SetValue(resolution);
        }
      });
      
      // The closeCallback that terminates sessionId is the only thing shown here that ends the
      // wait loop below.
      myLocks.Queue(myLifetime, "RiderNuGetFileConflictResolver", () =>
      {
        myDialogHost.Show(dialog, dialogParentLifetime: default(Lifetime), closeCallback: () =>
        {
          sessionId.Terminate();
        });
      });

      // Join on the current thread can never complete, so each call acts as a 100 ms sleep between
      // checks of the session lifetime.
      while (resultLifetime.IsAlive)
        Thread.CurrentThread.Join(100);

      return resolution;
    }
    
  }
}
