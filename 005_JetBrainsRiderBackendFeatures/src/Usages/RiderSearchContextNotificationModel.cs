/*
 * Presents a running search's ProgressIndicator as a context notification, taking the title,
 * fraction, running state and step text from the indicator. The constructor forwards changes of
 * those four indicator properties into GroupingEvent.Incoming for the model's lifetime. As a
 * result, the notification refreshes whenever the search reports progress.
 */
#nullable enable
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.PopupMenu;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Features.Usages
{
  public class RiderSearchContextNotificationModel : JetBrains.Application.ContextNotifications.ContextNotificationModel
  {
    private readonly ProgressIndicator myProgressIndicator;
    
    public RiderSearchContextNotificationModel([NotNull] LifetimeDefinition lifetimeDefinition, [NotNull] IThreading threading, ProgressIndicator progressIndicator) : base(lifetimeDefinition, threading)
    {
      myProgressIndicator = progressIndicator;
      
      // Each subscription ends when the model's lifetime ends, so the indicator does not keep
      // notifying a discarded model.
      myProgressIndicator.Fraction.Change.FlowInto(Lifetime, GroupingEvent.Incoming);
      myProgressIndicator.Name.Change.FlowInto(Lifetime, GroupingEvent.Incoming);
      myProgressIndicator.IsRunning.Change.FlowInto(Lifetime, GroupingEvent.Incoming);
      myProgressIndicator.StepName.Change.FlowInto(Lifetime, GroupingEvent.Incoming);
    }

    public ProgressIndicator ProgressIndicator => myProgressIndicator;

    public override void Cancel()
    {
      // The indicator is cancelled first, so the search stops before the base cancellation runs.
      myProgressIndicator.Cancel();
      base.Cancel();
    }
    
    public override bool HasProgress => myProgressIndicator.IsRunning.Value;
    public override string Title => myProgressIndicator.Name.Value;
    public override double Fraction => myProgressIndicator.Fraction.Value;
    public string Text => myProgressIndicator.StepName.Value;
  }
}
