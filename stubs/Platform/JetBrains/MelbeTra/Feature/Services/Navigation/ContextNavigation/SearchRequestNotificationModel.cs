// Stand-in for the vendor platform's SearchRequestNotificationModel: the context notification of a
// running search request, with the search's progress.
using JetBrains.Application.ContextNotifications;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation
{
  public class SearchRequestNotificationModel : ContextNotificationModel
  {
    public SearchRequestNotificationModel(LifetimeDefinition lifetimeDefinition, IThreading threading, IProgressIndicator progressIndicator)
      : base(lifetimeDefinition, threading)
    {
      ProgressIndicator = progressIndicator;
    }

    public IProgressIndicator ProgressIndicator { get; }

    public override string Title => ProgressIndicator.TaskName;
  }
}
