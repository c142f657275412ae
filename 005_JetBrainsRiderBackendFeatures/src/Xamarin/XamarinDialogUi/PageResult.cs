using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.Xamarin.XamarinDialogUi
{
  /// <summary>
  /// What a page of a Xamarin dialog asks the dialog to do once its flow ends: show it again, show
  /// another page, go back to the page before it, or close the dialog.
  /// </summary>
  public abstract class PageResult
  {
    public static readonly PageResult RepeatThisPage = new RepeatThisPagePageResult();

    public static readonly PageResult NavigateBack = new NavigateBackPageResult();

    [NotNull]
    public static PageResult NavigateTo([NotNull] XamarinDialogPage page) => new NavigateToPagePageResult(page);

    public sealed class RepeatThisPagePageResult : PageResult
    {
    }

    public sealed class CloseDialogPageResult : PageResult
    {
    }

    public sealed class NavigateBackPageResult : PageResult
    {
    }

    public sealed class NavigateToPagePageResult : PageResult
    {
      public NavigateToPagePageResult([NotNull] XamarinDialogPage page)
      {
        Page = page;
      }

      [NotNull]
      public XamarinDialogPage Page { get; }
    }
  }
}
