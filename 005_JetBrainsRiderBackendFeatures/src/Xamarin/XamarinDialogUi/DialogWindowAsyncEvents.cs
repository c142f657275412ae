using System.Threading.Tasks;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.Xamarin.XamarinDialogUi
{
  /// <summary>
  /// The clicks of a Xamarin dialog's back and main buttons, as tasks that a page awaits: a click
  /// completes the task that a page is waiting on; one that comes while no page waits is kept for the
  /// next page that waits, and any more clicks until then are dropped.
  /// </summary>
  public class DialogWindowAsyncEvents
  {
    private readonly object myLock = new object();
    private TaskCompletionSource<DialogEventType> myWaiter;
    private DialogEventType? myPendingEvent;

    public void OnMainButtonClicked() => Fire(DialogEventType.NextButtonCkicked);

    public void OnBackButtonClicked() => Fire(DialogEventType.BackButtonClicked);

    /// <summary>
    /// Completes with the next button that is clicked (at once, with a click that came while no page
    /// waited).
    /// </summary>
    [NotNull]
    public Task<DialogEventType> WaitForUserActionAsync()
    {
      lock (myLock)
      {
        if (myPendingEvent is { } pending)
        {
          myPendingEvent = null;
          return Task.FromResult(pending);
        }

        myWaiter ??= new TaskCompletionSource<DialogEventType>(TaskCreationOptions.RunContinuationsAsynchronously);
        return myWaiter.Task;
      }
    }

    private void Fire(DialogEventType eventType)
    {
      TaskCompletionSource<DialogEventType> waiter;
      lock (myLock)
      {
        waiter = myWaiter;
        myWaiter = null;
        if (waiter == null)
          myPendingEvent ??= eventType;
      }

      waiter?.TrySetResult(eventType);
    }
  }
}
