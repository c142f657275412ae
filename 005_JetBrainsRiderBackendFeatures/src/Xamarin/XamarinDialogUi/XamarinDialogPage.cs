using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Xamarin.XamarinDialogUi
{
  /// <summary>
  /// A page of a Xamarin dialog (XamarinDialogTools): its contents, the state of the dialog's
  /// buttons while it is shown, and its flow, which waits for the buttons and tells the dialog what
  /// comes next.
  /// </summary>
  public abstract class XamarinDialogPage
  {
    private DialogWindowAsyncEvents myDialogEvents;

    protected XamarinDialogPage([NotNull] IShellLocks locks)
    {
      Locks = locks;
    }

    [NotNull]
    protected IShellLocks Locks { get; }

    /// <summary>
    /// Lives while the page is shown.
    /// </summary>
    protected Lifetime PageLifetime { get; private set; }

    /// <summary>
    /// Lives while the dialog is open.
    /// </summary>
    protected Lifetime DialogLifetime { get; private set; }

    public IProperty<string> ContinueButtonText { get; private set; }
    public IProperty<bool> ContinueButtonEnabled { get; private set; }
    public IProperty<string> CancelButtonText { get; private set; }
    public IProperty<bool> CancelButtonVisibility { get; private set; }
    public IProperty<string> BackButtonText { get; private set; }
    public IProperty<bool> BackButtonVisibility { get; private set; }

    /// <summary>
    /// Called each time the page is shown, with the dialog's events; the buttons' state starts as
    /// the dialog's own (no back button, the main button enabled).
    /// </summary>
    public virtual void Initialize(Lifetime pageLifetime, Lifetime dialogLifetime, [NotNull] DialogWindowAsyncEvents dialog,
      bool hasPreviousPages)
    {
      PageLifetime = pageLifetime;
      DialogLifetime = dialogLifetime;
      myDialogEvents = dialog;
      ContinueButtonText = new Property<string>(pageLifetime, "ContinueButtonText");
      ContinueButtonEnabled = new Property<bool>(pageLifetime, "ContinueButtonEnabled", true);
      CancelButtonText = new Property<string>(pageLifetime, "CancelButtonText", Strings.Cancel_Text);
      CancelButtonVisibility = new Property<bool>(pageLifetime, "CancelButtonVisibility", true);
      BackButtonText = new Property<string>(pageLifetime, "BackButtonText", Strings.Back_Text);
      BackButtonVisibility = new Property<bool>(pageLifetime, "BackButtonVisibility", false);
    }

    [NotNull]
    public abstract BeControl GetPageContents();

    [NotNull, ItemNotNull]
    public abstract Task<PageResult> ProcessPageFlowAsync();

    /// <summary>
    /// Completes with the next click of the dialog's back or main button.
    /// </summary>
    protected Task<DialogEventType> WaitForUserActionAsync() => myDialogEvents.WaitForUserActionAsync();
  }
}
