using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.Xamarin.XamarinDialogUi
{
  /// <summary>
  /// The clicks of a Xamarin dialog's back and main buttons, as tasks that a page awaits: each click
  /// completes the task that the pages are waiting on and starts the next one. A click that no page
  /// waits for is dropped.
  /// </summary>
  public class DialogWindowAsyncEvents
  {
    private TaskCompletionSource<DialogEventType> myNextEvent = NewEvent();

    public void OnMainButtonClicked() => Fire(DialogEventType.NextButtonCkicked);

    public void OnBackButtonClicked() => Fire(DialogEventType.BackButtonClicked);

    /// <summary>
    /// Completes with the next button that is clicked.
    /// </summary>
    [NotNull]
    public Task<DialogEventType> WaitForUserActionAsync() => myNextEvent.Task;

    private void Fire(DialogEventType eventType)
    {
      Interlocked.Exchange(ref myNextEvent, NewEvent()).TrySetResult(eventType);
    }

    private static TaskCompletionSource<DialogEventType> NewEvent() =>
      new TaskCompletionSource<DialogEventType>(TaskCreationOptions.RunContinuationsAsynchronously);
  }
}
