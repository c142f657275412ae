/*
 * Turns each context notification into a background progress task. On every NotificationCreated
 * event, BuildBestTask picks a builder by the model's runtime type. The result is made cancelable
 * through the model's Cancel and registered with the progress manager for the model's lifetime.
 * Search and goto-usages models reuse their own progress indicators, and any other model gets
 * properties that follow its Title and Fraction.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.ContextNotifications;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Features.Navigation.Features.GoToDeclarationUsages.Impl;
using JetBrains.Rider.Backend.Features.Usages;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;

namespace JetBrains.Rider.Backend.Features.BackgroundTasks
{
  [ShellComponent]
  public class RiderContextNotificationHost : ContextNotificationHostBase
  {
    private readonly BackgroundProgressManager myBackgroundProgressManager;

    public RiderContextNotificationHost(Lifetime lifetime, [NotNull] IThreading threading,
      [NotNull] IActionManager actionManager, [NotNull] BackgroundProgressManager backgroundProgressManager)
      : base(lifetime, threading, actionManager)
    {
      myBackgroundProgressManager = backgroundProgressManager;
      // Bound to the host lifetime, so notifications stop becoming tasks once it ends.
      NotificationCreated.Advise(lifetime, AddNewTask);
    }

    private void AddNewTask(ContextNotificationModel model)
    {
      var progress = BuildBestTask(model)
          .AsCancelable(model.Cancel)
          .Build();
      myBackgroundProgressManager.AddNewTask(model.Lifetime, progress);
    }

    [NotNull]
    private static BackgroundProgressBuilder BuildBestTask([NotNull] ContextNotificationModel model)
    {
      // The first matching case wins, so a more specific type must stay above any base type it
      // derives from; the last case catches everything else.
      switch (model)
      {
        case SearchRequestNotificationModel searchRequestNotificationModel:
          return BuildTask(searchRequestNotificationModel);
        case GotoDeclarationUsagesNotificationModel gotoDeclarationUsagesNotificationModel:
          return BuildTask(gotoDeclarationUsagesNotificationModel);
        case RiderSearchContextNotificationModel riderSearchContextNotificationModel:
          return BuildTask(riderSearchContextNotificationModel);
        default:
          return BuildTask(model);
      }
    }

    private static BackgroundProgressBuilder BuildTask(SearchRequestNotificationModel model)
    {
      return BackgroundProgressBuilder.FromProgressIndicator(model.ProgressIndicator);
    }

    private static BackgroundProgressBuilder BuildTask(RiderSearchContextNotificationModel model)
    {
      return BackgroundProgressBuilder.FromProgressIndicator(model.ProgressIndicator);
    }

    private static BackgroundProgressBuilder BuildTask(GotoDeclarationUsagesNotificationModel model)
    {
      // This indicator sits on the session's finder, and the title is taken from the model
      // explicitly.
      return BackgroundProgressBuilder.FromProgressIndicator(model.Session.Finder.ProgressIndicator)
          .WithTitle(model.Title);
    }

    private static BackgroundProgressBuilder BuildTask([NotNull] ContextNotificationModel model)
    {
      var header = new Property<string>(model.Lifetime, "Header");
      var progress = new Property<double>(model.Lifetime, "Progress");
      // Title and Fraction are copied on any property change, whichever property raised it, so the
      // header and progress stay unset until the model first changes.
      model.PropertyChanged += (_, _) =>
      {
        header.SetValue(model.Title);
        progress.SetValue(model.Fraction);
      };

      var builder = BackgroundProgressBuilder.Create().WithHeader(header);
      // Without progress the task shows only the header as indeterminate; otherwise the fraction
      // drives both the bar and the description.
      if (!model.HasProgress)
        return builder.AsIndeterminate();

      return builder.WithProgress(progress).WithDescriptionFromProgress();
    }
  }
}
