// Stand-in for the vendor platform's ContextNotificationModel: a notification of a running operation
// (a search, a navigation) shown in the IDE's context while its lifetime lasts, with its title and
// progress; its changes come in through a grouping event, which raises PropertyChanged.
using System;
using System.ComponentModel;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;

namespace JetBrains.Application.ContextNotifications
{
  public class ContextNotificationModel : INotifyPropertyChanged
  {
    private readonly LifetimeDefinition myLifetimeDefinition;

    public ContextNotificationModel(LifetimeDefinition lifetimeDefinition, IThreading threading)
    {
      myLifetimeDefinition = lifetimeDefinition;
      GroupingEvent = threading.GroupingEvents.CreateEvent(Lifetime, GetType().Name, TimeSpan.FromMilliseconds(100),
        () => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null)));
    }

    public Lifetime Lifetime => myLifetimeDefinition.Lifetime;

    /// <summary>Fired on each change of the notification; the changes close together are told once.</summary>
    public GroupingEvent GroupingEvent { get; }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>Ends the notification and the operation it tells of.</summary>
    public virtual void Cancel() => myLifetimeDefinition.Terminate();

    public virtual bool HasProgress => false;
    public virtual string Title => "";
    public virtual double Fraction => 0;
  }
}
