using System.IO;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using Xunit;

// The options of the web servers that the backend runs projects on.
public class WebOptionsTests
{
  // The IDE's options dialog asks for the IIS Express page: with no IIS Express and no ASP.NET Core
  // module on this machine, the page warns of both with their links, and offers the choosers of the
  // 32-bit and 64-bit folders and modules, bound to the IIS Express settings.
  [Fact]
  public void TheIisExpressPageWarnsOfWhatIsNotInstalled()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    JetBrains.Rider.Model.SettingsViewModel model = null;
    scheduler.Queue(() => model = new JetBrains.Rider.Model.SettingsViewModel(lifetime, protocol));
    BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    JetBrains.Rider.Model.OptionsPageInfo body = null;
    scheduler.Queue(() =>
    {
      var dialog = new JetBrains.Rider.Model.OptionsDialog(null);
      model.OptionsDialog.Value = dialog;
      var page = new JetBrains.Rider.Model.LoadedOptionsPage();
      page.Body.Advise(lifetime, value => body = value);
      dialog.LoadedPages[new JetBrains.Rider.Model.PageId("RiderIisExpressOptionsPage")] = page;
    });
    // The controls reach the IDE after the page's body, on the IDE's thread, and the items of its
    // grids (the warnings) after the grids.
    var content = "";
    JetBrains.Threading.JetDispatcher.RunOrSleep(() =>
    {
      content = scheduler.OnIde(() => body?.Content.ToString() ?? "");
      return !content.Contains("iisExpress64Bit") || !content.Contains("ASPNETCoreModuleIsNotInstalledToInstall_WarningTextWithLink_Text");
    }, System.TimeSpan.FromSeconds(30));
    Assert.StartsWith(nameof(JetBrains.Rider.Model.BeSimpleOptionsPageContent), content);
    Assert.Contains("IISExpressIsNotInstalledToInstallIIS_WarningTextWithLink_Text", content);
    Assert.Contains("ASPNETCoreModuleIsNotInstalledToInstall_WarningTextWithLink_Text", content);
    Assert.Contains("iisExpress32Bit", content);
    Assert.Contains("iisExpress64Bit", content);
  }
}
