/*
 * Shows a dialog whose contents depend on data collected first, and exposes the user's answer as a
 * task. ShowDialogAsync collects TData, builds the dialog through DialogHost.Show, hands GetDialog
 * a TaskCompletionSource, and awaits it. Either the subclass's Add handler or the host's close
 * callback completes it.
 */
using System;
using System.Threading.Tasks;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs
{
  public abstract class ScaffoldingDialogWithData<TData>: ScaffoldingDialog where TData : ScaffoldingDialogData, new() {
    
    public ScaffoldingDialogWithData(Lifetime lifetime, IProject project, FileSystemPath location, IDialogHost dialogHost) : base(lifetime, project, location, dialogHost)
    {
    }

    public virtual TData GetScaffoldingDialogData(IProject project)
    {
      return new TData();
    }

    public override async Task<ScaffoldingDialogResult> ShowDialogAsync(IProject project)
    {
      var taskCompletionSource = new TaskCompletionSource<ScaffoldingDialogResult>();

      try
      {
        var data = GetScaffoldingDialogData(project);
        // Both the Add handler and this callback use TrySetResult, so whichever fires first
        // decides the result and the later one is ignored.
        DialogHost.Show(dialogLifetime => GetDialog(dialogLifetime, project, data, taskCompletionSource), Lifetime, () => {taskCompletionSource.TrySetResult(new ScaffoldingDialogResult(false));});
      }
      catch (Exception e)
      {
        // Errors from collecting data or showing the dialog surface as an exception from the
        // awaited task.
        taskCompletionSource.SetException(e);
      }
      return await taskCompletionSource.Task;
    }
    public abstract BeDialog GetDialog(Lifetime lifetime, IProject project, TData data, TaskCompletionSource<ScaffoldingDialogResult> taskCompletionSource);
  }
}
