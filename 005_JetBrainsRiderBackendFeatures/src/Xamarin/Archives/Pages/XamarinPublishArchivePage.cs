/*
 * Dialog page that runs a PublishArchiveExecutor and shows its output as a growing text block.
 * Initialize subscribes to the executor's Output and Finish signals under the page lifetime.
 * ProcessPageFlowAsync then starts execution under the dialog lifetime and loops on user actions.
 * The continue button stays disabled until Finish reports success, and after Finish, whatever the
 * outcome, a back button returns to the archives list.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Xamarin.XamarinDialogUi;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Xamarin.Archives.Pages
{
  /// <summary>
  /// The page for showing current logs from executor
  /// </summary>
  public class XamarinPublishArchivePage : XamarinDialogPage
  {
    [NotNull] private readonly ISolution mySolution;
    [NotNull] private readonly PublishArchiveExecutor myExecutor;
    /// <summary>
    /// Assigned only in Initialize, so GetPageContents depends on Initialize having run first.
    /// </summary>
    private IProperty<string> myOutput;

    public XamarinPublishArchivePage([NotNull] ISolution solution, [NotNull] PublishArchiveExecutor executor) : base(solution.Locks)
    {
      mySolution = solution;
      myExecutor = executor;
    }

    public override void Initialize(Lifetime pageLifetime, Lifetime dialogLifetime, [NotNull] XamarinDialogUi.DialogWindowAsyncEvents dialog,
      bool hasPreviousPages)
    {
      base.Initialize(pageLifetime, dialogLifetime, dialog, hasPreviousPages);

      ContinueButtonText.SetValue(myExecutor.ActionName);
      ContinueButtonEnabled.SetValue(false);

      CancelButtonText.SetValue(Strings.Cancel_Text);

      myOutput = new Property<string>(pageLifetime, "Output", string.Empty);
      // Blank or whitespace-only lines are dropped, and every other line is appended with a
      // trailing newline, so the property holds the whole log so far.
      myExecutor.Output.Advise(pageLifetime, line => Locks.ExecuteOrQueue(pageLifetime, "Update output", () =>
      {
        if (!string.IsNullOrWhiteSpace(line))
        {
          myOutput.SetValue(myOutput.Value + line + "\n");
        }
      }));

      myExecutor.Finish.Advise(pageLifetime, success => Locks.ExecuteOrQueue(pageLifetime, "Finish", () =>
      {
        BackButtonVisibility.SetValue(true);
        BackButtonText.SetValue(Strings.BackToArchives_Text);

        if (!success)
        {
          return;
        }

        ContinueButtonEnabled.SetValue(true);
        CancelButtonText.Value = Strings.Finish_Text;
      }));
    }

    public override BeControl GetPageContents()
    {
      return myOutput.GetTextControl(PageLifetime, true);
    }

    public override async Task<PageResult> ProcessPageFlowAsync()
    {
      myExecutor.Execute(DialogLifetime);

      while (true)
      {
        // Back leaves this page for the archives list; any other action, such as the continue
        // button, reveals ExportPath in the system file manager and waits again.
        if (await WaitForUserActionAsync() == DialogEventType.BackButtonClicked)
        {
          return PageResult.NavigateTo(ArchivesListPage.CreateFor(mySolution, null));
        }

        ProjectArchiveTools.TryRevealPathInFinderOrExplorer(myExecutor.ExportPath);
      }
    }
  }
}
