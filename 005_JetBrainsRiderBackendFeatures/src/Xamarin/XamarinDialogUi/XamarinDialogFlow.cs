using JetBrains.IDE.UI.Extensions;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Xamarin.XamarinDialogUi
{
  public static partial class XamarinDialogTools
  {
    private partial class XamarinDialogFlow
    {
      /// <summary>
      /// Shows the page: it goes on top of the history, gets a lifetime of its own, drives the
      /// dialog's buttons and fills the dialog.
      /// </summary>
      private void InitializePage(XamarinDialogPage page)
      {
        var hasPreviousPages = myPageHistory.Count > 0;
        myPageHistory.Push(page);
        myCurrentPageLifetimeDefinition = myDialogLifetime.CreateNested();
        var pageLifetime = myCurrentPageLifetimeDefinition.Lifetime;
        page.Initialize(pageLifetime, myDialogLifetime, myDialogAsyncEventsSource, hasPreviousPages);
        BindPage(page, pageLifetime);
        myMainDialogGrid.SetElement(page.GetPageContents(), BeSizingType.Fill);
      }
    }
  }
}
