/*
 * Replaces the Advanced Find Usages dialog flow with one that shows the dialog through IDialogHost
 * without waiting for it and returns null at once. When the dialog closes with any result other
 * than Cancel, it builds the search info, stores it in myCookie and runs FindUsagesAdvancedAction
 * again. During that run, this method returns the stored info instead of opening another dialog. A
 * nested lifetime, ending at solution close, keeps the data context and dialog alive and is ended
 * on every exit path.
 */
using System;
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.Help;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.MelbeTra.Features.Navigation.Features.FindUsages.Rendering;
using JetBrains.MelbeTra.Features.Navigation.Features.FindUsagesAdvanced;
using JetBrains.MelbeTra.Feature.Services.Presentation;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.NavigationHandling.Features
{
  [ShellComponent]
  public class RiderAdvancedSearchingHost : InteractiveAdvancedSearchingHost
  {
    private readonly IDialogHost myDialogHost;
    /// <summary>
    /// Holds the search info only while the follow-up action runs inside the dialog callback.
    /// Because this is a shell component, one instance serves every solution.
    /// </summary>
    private AdvancedSearchingInfo myCookie;

    public RiderAdvancedSearchingHost(IDialogHost dialogHost, ISettingsStore settingsStore, IIconHost iconHost,
      OccurrenceStyles occurrenceStyles, Lazy<HelpSystem> helpSystem)
      : base(settingsStore, iconHost, occurrenceStyles, helpSystem)
    {
      myDialogHost = dialogHost;
    }

    // Major simplification of the AdvancedSearch dialog
    // Just shows the dialog, when the Show Usages action is exucted
    // If you want to execute the action "again" (to get to the command processor), you'll need to save the settings
    public override AdvancedSearchingInfo ExecuteWithDialog(IDataContext dataContext, ICollection<DeclaredElementInstance> instances)
    {
      // A call made while myCookie is set returns it directly, so the follow-up action gets the
      // dialog's settings without showing the dialog again.
      if (myCookie != null)
        return myCookie;

      var solution = dataContext.GetData(ProjectModelDataConstants.SOLUTION);
      if (solution == null) return null;
      // Nested under the solution-close lifetime, so closing the solution also closes the dialog
      // and releases the prolonged context.
      var lifetimeDefinition = solution.GetSolutionLifetimes().UntilSolutionCloseLifetime.CreateNested();
      var lifetime = lifetimeDefinition.Lifetime;

      var model = CreateDialogModel(dataContext, instances, lifetime);

      // The incoming data context may not outlive this call, so it is prolonged to the dialog
      // lifetime for use in the later callback.
      var preservedDataContext = dataContext.Prolongate(lifetime);
      // Show returns before the user answers, and the callback runs later when the dialog closes.
      myDialogHost.Show(lt => GetAdvancedSearchPropertiesDialog(ref lt, model), lifetime, () =>
        {
          if (model.Result.Value == DialogResult.Cancel)
          {
            lifetimeDefinition.Terminate();
            return;
          }

            try
            {
              using (solution.Locks.UsingReadLock())
              {
                // Set under the read lock just before the action runs, so the re-entrant call at
                // the top of the method sees it.
                myCookie = CreateAdvancedSearchingInfo(model);
                solution.GetComponent<ActionManager>()
                  .ExecuteAction<FindUsagesAdvancedAction>(preservedDataContext);
              }
            }
            finally
            {
              // Runs even if the action throws, so myCookie is cleared and a later call opens a
              // fresh dialog.
              lifetimeDefinition.Terminate();
              myCookie = null;
            }
        });
      // Null means no search runs now; any search starts from the dialog callback.
      return null;
    }
  }
}
