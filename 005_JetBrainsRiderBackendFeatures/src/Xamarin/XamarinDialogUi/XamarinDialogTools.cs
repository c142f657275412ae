/*
 * Builds a modal, multi-page wizard dialog in which each page decides where navigation goes next.
 * CreateXamarinDialog makes a XamarinDialogFlow, which builds the grid, the dialog and its Cancel,
 * Back and main buttons, initializes the start page, and then starts ProcessDialogFlow as an async
 * read action. That loop awaits each page's ProcessPageFlowAsync and acts on the PageResult it
 * returns: repeat, close, move forward, or go back through myPageHistory. The buttons' labels,
 * enablement and visibility live in flow-level properties, which BindPage keeps in step with the
 * current page's properties while that page's lifetime lasts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Xamarin.XamarinDialogUi
{
  public static partial class XamarinDialogTools
  {
    public static Task ShowAsync(this IDialogHost dialogHost,
      [NotNull] Func<Lifetime, BeDialog> getDialog,
      Lifetime parentLifetime = default)
    {
      // The bool result carries no meaning; only completion matters, and it happens when the host
      // invokes the callback passed to Show.
      var tcs = new TaskCompletionSource<bool>();
      dialogHost.Show(getDialog, parentLifetime, () => tcs.SetResult(true));
      return tcs.Task;
    }

    public static BeDialog CreateXamarinDialog(Lifetime dialogLifetime, XamarinDialogPage startPage, string title,
      string id, int width = -1, int height = -1)
    {
      // Each call gets its own flow object, so page history and button state are never shared
      // between dialogs.
      var xamarinDialogFlow = new XamarinDialogFlow(dialogLifetime);
      return xamarinDialogFlow.RunXamarinDialog(startPage, title, id, width, height);
    }

    private partial class XamarinDialogFlow
    {
      private readonly Lifetime myDialogLifetime;
      private readonly Stack<XamarinDialogPage> myPageHistory = new Stack<XamarinDialogPage>();
      /// <summary>
      /// These properties are created on the dialog lifetime and outlive individual pages, so the
      /// buttons bound to them stay the same while pages swap the values.
      /// </summary>
      private readonly Property<string> myBackButtonText;
      private readonly Property<ControlVisibility> myBackButtonVisibility;
      private readonly Property<ControlVisibility> myCancelButtonVisibility;
      private readonly Property<string> myNextButtonText;
      private readonly Property<bool> myOkButtonEnabled;
      private readonly Property<string> myCancelButtonText;

      /// <summary>
      /// Replaced for each page; terminating it ends the current page's subscriptions before the
      /// next page is initialized.
      /// </summary>
      private LifetimeDefinition myCurrentPageLifetimeDefinition;
      private DialogWindowAsyncEvents myDialogAsyncEventsSource;
      private XamarinDialogPage myStartPage;
      private BeGrid myMainDialogGrid;
      private BeDialog myDialog;

      public XamarinDialogFlow(Lifetime dialogLifetime)
      {
        myDialogLifetime = dialogLifetime;
        // Main-button text and enablement have no defaults; they get their values only when a page
        // is bound.
        myNextButtonText = new Property<string>(dialogLifetime, "OkButtonText");
        myOkButtonEnabled = new Property<bool>(dialogLifetime, "OkButtonEnabled");
        myCancelButtonText =
          new Property<string>(dialogLifetime, "CancelButtonText", Strings.Cancel_Text);
        myBackButtonText = new Property<string>(dialogLifetime, "BackButtonText", Strings.Back_Text);
        // The Back button starts collapsed until a page's BackButtonVisibility says otherwise.
        myBackButtonVisibility =
          new Property<ControlVisibility>(dialogLifetime, "BackButtonOpacity",
            ControlVisibility.Collapsed);
        myCancelButtonVisibility =
          new Property<ControlVisibility>(dialogLifetime, "CancleButtonOpacity",
            ControlVisibility.Visible);
      }

      public BeDialog RunXamarinDialog(
        XamarinDialogPage startPage,
        string title,
        string id,
        int width = -1,
        int height = -1)
      {
        myStartPage = startPage
          ;
        myMainDialogGrid = BeControls.GetGrid();
        myMainDialogGrid.WithMargin(BeMargins.Create(BeMarginType.Px, 0, 0, 0, 0));
        // Width and height default to -1 and are passed to GetCustomSize unchanged.
        myDialog = myMainDialogGrid.InDialog(title,
          id,
          DialogModality.MODAL,
          BeControlSizes.GetCustomSize(width, height),
          DialogLayoutPersistenceMode.PERSIST_LOCATION_AND_SIZE,
          BeDialogControlBox.AUTOMATION_ONLY);
        
        myDialogAsyncEventsSource = new DialogWindowAsyncEvents();
        InitializePage(myStartPage);

        var cancelButton =
          BeControls.GetButton(myCancelButtonText.GetBeLabel(myDialogLifetime), myDialogLifetime);
        myCancelButtonVisibility.Bind(myDialogLifetime, cancelButton.Visible);
        // Only Cancel maps to a closing DialogResult (CANCEL); Back and the main button report
        // NONE, and their clicks go to myDialogAsyncEventsSource instead.
        myDialog.WithCustomButton(cancelButton, myDialogLifetime, null, BeCommonBehavior.VALIDATE_ABORT,
          DialogResult.CANCEL);

        var backButton = BeControls.GetButton(myBackButtonText.GetBeLabel(myDialogLifetime), myDialogLifetime);
        myBackButtonVisibility.Bind(myDialogLifetime, backButton.Visible);
        myDialog.WithCustomButton(backButton, myDialogLifetime, myDialogAsyncEventsSource.OnBackButtonClicked,
          BeCommonBehavior.VALIDATE_ABORT | BeCommonBehavior.CENTER,
          DialogResult.NONE);
        // The main button takes its label and enabled state from myNextButtonText and
        // myOkButtonEnabled, so the current page controls both.
        myDialog.WithCustomButton(myNextButtonText, myDialogLifetime,
          myDialogAsyncEventsSource.OnMainButtonClicked,
          BeCommonBehavior.VALIDATE_ABORT | BeCommonBehavior.CENTER,
          myOkButtonEnabled, DialogResult.NONE, true);
        // The dialog is returned to the caller right away, while the page loop runs asynchronously
        // under the dialog lifetime.
        ShellLifetimes.StartMainReadAsync(myDialogLifetime, ProcessDialogFlow);
        return myDialog;
      }

      private async Task ProcessDialogFlow()
      {
        var currentPage = myStartPage;

        // The loop exits only on CloseDialogPageResult or when a page throws.
        while (true)
        {
          var pageResult = await ProcessPageFlow(currentPage);

          switch (pageResult)
          {
            // Stays on the same page without re-initializing it, so its bindings and state are
            // kept.
            case PageResult.RepeatThisPagePageResult _:
              break;
            case PageResult.CloseDialogPageResult _:
              // Closing from a page is reported as CANCEL, the same result the Cancel button
              // gives.
              myDialog.Result.Set(DialogResult.CANCEL);
              return;
            case PageResult.NavigateToPagePageResult navigateToPageResult:
              DeinitializePage();
              currentPage = navigateToPageResult.Page;
              InitializePage(currentPage);
              break;
            case PageResult.NavigateBackPageResult _:
              DeinitializePage();
              // The top history entry is discarded, and the entry beneath it becomes the page that
              // is initialized again.
              myPageHistory.Pop();
              currentPage = myPageHistory.Pop();
              InitializePage(currentPage);
              break;
          }
        }
      }

      private static async Task<PageResult> ProcessPageFlow(XamarinDialogPage currentPage)
      {
        try
        {
          return await currentPage.ProcessPageFlowAsync();
        }
        catch (Exception e)
        {
          // The failure is logged with the page's type name, then rethrown with its original stack
          // trace, which ends ProcessDialogFlow.
          Logger.GetLogger<XamarinDialogPage>().Error(e, $"{currentPage.GetType().Name} failed");
          throw;
        }
      }

      private void DeinitializePage()
      {
        myCurrentPageLifetimeDefinition.Terminate();
      }

      private void BindPage(XamarinDialogPage myCurrentPage, Lifetime bindingLifetime)
      {
        // Current values are copied first, then FlowInto forwards later changes only while
        // bindingLifetime is alive.
        myNextButtonText.Value = myCurrentPage.ContinueButtonText.Value;
        myOkButtonEnabled.Value = myCurrentPage.ContinueButtonEnabled.Value;
        myCancelButtonText.Value = myCurrentPage.CancelButtonText.Value;
        myBackButtonText.Value = myCurrentPage.BackButtonText.Value;
        myBackButtonVisibility.Value = ToVisibility(myCurrentPage.BackButtonVisibility.Value);
        myCancelButtonVisibility.Value = ToVisibility(myCurrentPage.CancelButtonVisibility.Value);

        myCurrentPage.ContinueButtonText.FlowInto(bindingLifetime, myNextButtonText);
        myCurrentPage.ContinueButtonEnabled.FlowInto(bindingLifetime, myOkButtonEnabled);
        myCurrentPage.CancelButtonText.FlowInto(bindingLifetime, myCancelButtonText);
        myCurrentPage.BackButtonText.FlowInto(bindingLifetime, myBackButtonText);
        myCurrentPage.BackButtonVisibility.FlowInto(bindingLifetime, myBackButtonVisibility, ToVisibility);
        myCurrentPage.CancelButtonVisibility.FlowInto(bindingLifetime, myCancelButtonVisibility, ToVisibility);
      }

      private ControlVisibility ToVisibility(bool isVisible)
      {
        // A false value collapses the button rather than just hiding it.
        return isVisible ? ControlVisibility.Visible : ControlVisibility.Collapsed;
      }
    }
  }
}
