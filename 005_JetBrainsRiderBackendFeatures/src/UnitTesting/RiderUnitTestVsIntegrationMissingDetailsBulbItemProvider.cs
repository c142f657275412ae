/*
 * Supplies a gutter bulb menu item for broken test elements whose issue details say the Visual
 * Studio integration must be configured. Choosing the item queues a request that opens the MSTest
 * options page. Any other issue gets null, so this provider adds no item for it.
 */
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Application.UI.Controls.BulbMenu.Items;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.UnitTestFramework.Exploration.Artifacts;
using JetBrains.MelbeTra.UnitTestFramework.Exploration.Daemon.Highlighting;
using JetBrains.MelbeTra.UnitTestFramework.Features.Editor;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  [ShellComponent]
  public class RiderUnitTestVsIntegrationMissingDetailsBulbItemProvider : IBrokenUnitTestElementGutterMarkItemProvider
  {
    public BulbMenuItem TryCreateBulbMenuItem(BrokenUnitTestElementHighlighting highlighting)
    {
      if (highlighting.Issue.Details is VsIntegrationShouldBeConfiguredMissingDetails)
      {
        // The action does not open the page itself; it goes through ShowVsConfigurationSettings,
        // which queues the work on the shell locks.
        var action = new ExecutableItem(() => { ShowVsConfigurationSettings(highlighting); });

        var text = new RichText(Strings.ConfigureVisualStudioInstallationFolder_Text);
        var anchor = UnitTestBulbMenuAnchors.RunTestsAnchor;

        return new BulbMenuItem(action, text, null, anchor);
      }

      return null;
    }

    private static void ShowVsConfigurationSettings(BrokenUnitTestElementHighlighting highlighting)
    {
      var solution = highlighting.Project.GetSolution();
      var locks = solution.TryGetComponent<IShellLocks>();
      var optionsUtils = solution.TryGetComponent<OptionsUtils>();
      // Without IShellLocks nothing is queued; a missing OptionsUtils still queues the work, but
      // the null-conditional call then does nothing.
      if (locks == null)
        return;
      
      // The queued work is bound to the solution-close lifetime, so it is dropped if the solution
      // closes before it runs; the name joins the class and method names.
      locks.Queue(solution.GetSolutionLifetimes().UntilSolutionCloseLifetime, nameof(RiderUnitTestVsIntegrationMissingDetailsBulbItemProvider) + "::"+nameof(ShowVsConfigurationSettings), () =>
      {
        optionsUtils?.OpenPage("MSTest");
      });
    }
  }
}
