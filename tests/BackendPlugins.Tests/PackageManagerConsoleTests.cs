/*
 * Composes the shell in this process with its options pages, opens the console's page twice under
 * separate lifetimes and works its three controls. The first page starts on the defaults, takes
 * new values through its controls and saves them with OnOk; the second page must show what was
 * stored. The settings are application-wide, so finally restores the defaults the first page
 * expects.
 */
using System.Linq;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Rider.PMC.Plugin.Options;
using JetBrains.Threading;
using Xunit;

public class PackageManagerConsoleTests
{
  // The IDE opens the console's options page: choosing an installed PowerShell, its path and a
  // tool scope in the page's controls writes the console's settings, and the page opened again
  // shows them; while the installed PowerShell is chosen, its path can be edited and the tool's
  // scope cannot.
  [Fact]
  public void OptionsPageRoundTrip()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var (container, _) = BackendPluginsTests.ComposeShell(lifetime, wire.Port);
    var settings = container.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
    var pages = container.GetComponent<OptionsPagesHost>();
    Assert.Contains("RiderPMCOptionsPageId", pages.PageIds);

    try
    {
      using (var first = Lifetime.Define(lifetime))
      {
        // Each page lives in its own nested lifetime, which ends before the settings are read or
        // the page is opened again.
        var page = Assert.IsType<PMCOptionsPage>(pages.CreatePage(first.Lifetime, "RiderPMCOptionsPageId"));
        var (choice, path, scope) = Controls(page);
        // Index 0, the default choice: scope enabled, path disabled.
        Assert.Equal(0, choice.SelectedIndex.Value);
        Assert.Equal(new[] { true, false }, new[] { scope.Enabled.Value, path.Enabled.Value });

        choice.SelectedIndex.Value = 1;
        path.Path.Value = "/opt/powershell/pwsh";
        // Index 2 of the scope's three entries, stored as DotNetToolScope.Global as asserted
        // below.
        scope.SelectedIndex.Value = 2;
        // Choosing index 1 flips both: scope disabled, path enabled.
        Assert.Equal(new[] { false, true }, new[] { scope.Enabled.Value, path.Enabled.Value });
        Assert.True(page.OnOk());
      }

      Assert.True(settings.GetValue((PMCOptions o) => o.UseCustomExecutable));
      Assert.Equal("/opt/powershell/pwsh", settings.GetValue((PMCOptions o) => o.CustomExecutablePath));
      Assert.Equal(DotNetToolScope.Global, settings.GetValue((PMCOptions o) => o.ToolScope));

      using (var second = Lifetime.Define(lifetime))
      {
        var (choice, path, scope) = Controls(pages.CreatePage(second.Lifetime, "RiderPMCOptionsPageId"));
        // One tuple comparison checks all three controls of the reopened page.
        Assert.Equal((1, "/opt/powershell/pwsh", 2), (choice.SelectedIndex.Value, path.Path.Value, scope.SelectedIndex.Value));
        Assert.Equal(3, scope.Presentations.Count);
      }
    }
    finally
    {
      settings.SetValue((PMCOptions o) => o.UseCustomExecutable, false);
      settings.SetValue((PMCOptions o) => o.CustomExecutablePath, "");
      settings.SetValue((PMCOptions o) => o.ToolScope, DotNetToolScope.Auto);
    }
  }

  /// <summary>
  /// Digs the three controls out of the page's content tree; each type must occur there exactly
  /// once, or Single throws.
  /// </summary>
  private static (BeRadioGroup choice, BeFileChooser path, BeComboBox scope) Controls(JetBrains.Application.UI.Options.IOptionsPage page)
  {
    var content = ((BeSimpleOptionsPage)page).Content;
    return (content.Descendants<BeRadioGroup>().Single(), content.Descendants<BeFileChooser>().Single(), content.Descendants<BeComboBox>().Single());
  }
}
