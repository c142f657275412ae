/*
 * Checks how the backend's settings reach the IDE and come back. This covers defaults at start,
 * option pages that the IDE's options dialog asks for, and pages turned into IDE models by the
 * option-page converters. It also covers the designer settings model, settings export and import,
 * layer copying and a layer added from a URI. Tests that talk to the IDE serve its side of the
 * protocol on a single-thread scheduler, bind their models there before the backend opens against
 * the socket's port, and read IDE-side values through OnIde. Tests that change application-wide
 * values put them back or remove them afterwards, some in finally blocks.
 */
using System.Linq;
using System.IO;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Model;
using JetBrains.MelbeTra.UnitTestFramework.Settings;
using Xunit;

public class SettingsTests
{
  // The backend's start puts its own defaults over the platform's: a unit-test session shows
  // when a run starts and the solution is built by the MSBuild program, unless the user set them.
  [Fact]
  public void TheBackendsDefaultsStandOverThePlatformsOnes()
  {
    using var definition = Lifetime.Define();
    // The solution folder is an empty temp folder; only the container's settings are read.
    var (_, container, _) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var settings = container.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
    // Both reads give the backend's defaults only as long as the user's settings leave these
    // values unset.
    Assert.True(settings.GetValue((UnitTestSessionDefaultSettings s) => s.ActivateOnRun));
    Assert.Equal(UseMsbuildSolutionBuilderFlag.UseMsbuildExe, settings.GetValue((SolBuilderDuoSettings s) => s.UseMsbuildSolutionBuilder));
  }
  // The IDE's options dialog shows the backend's pages: a page that the open dialog asks for by id
  // gets its content, drawn from the page's controls, and the words that the search finds it by.
  [Fact]
  public void TheOptionsDialogGetsThePageItAsksFor()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    JetBrains.Rider.Model.SettingsViewModel model = null;
    // The settings view model is bound on the IDE thread before the backend opens, so it is in
    // place when the backend connects.
    scheduler.Queue(() => model = new JetBrains.Rider.Model.SettingsViewModel(lifetime, protocol));
    BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    JetBrains.Rider.Model.OptionsPageInfo body = null;
    scheduler.Queue(() =>
    {
      var dialog = new JetBrains.Rider.Model.OptionsDialog(null);
      model.OptionsDialog.Value = dialog;
      var page = new JetBrains.Rider.Model.LoadedOptionsPage();
      page.Body.Advise(lifetime, value => body = value);
      // Adding the page under its id is the request; Body is advised first, so the body the
      // backend fills in is recorded on this side.
      dialog.LoadedPages[new JetBrains.Rider.Model.PageId("OnlineHelpSettingsPage")] = page;
    });
    // body is set on the IDE thread; the wait ends once the backend has filled it in.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => body == null, System.TimeSpan.FromSeconds(30));
    Assert.IsType<JetBrains.Rider.Model.BeSimpleOptionsPageContent>(body.Content);
    // The page's search keywords are exactly this one word, given as a default keyword set.
    Assert.Equal(new[] { "iddqd" }, ((JetBrains.Rider.Model.DefaultSearchableKeywords)body.Keywords).Keywords);
  }
  // The toolset options offer this machine's .NET command-line hosts for the build, and the one
  // chosen (one offered, or a custom path) is the build tools' setting.
  [Fact]
  public void TheToolsetOptionsChooseTheBuildsDotNetHost()
  {
    using var definition = Lifetime.Define();
    var (_, container, _) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var settings = container.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
    var provider = container.GetComponent<JetBrains.Rider.Backend.Features.Settings.OptionsPage.ToolsetAndBuild.DotNetCoreCliOptionProviderFactory>()
      .Create(definition.Lifetime, settings, null);
    // A path under the temp folder is the custom host's location.
    var custom = Path.Combine(Path.GetTempPath(), "dotnet");
    // Choosing the custom toolset writes its path to the build tools' setting; the next line reads
    // it with no wait.
    provider.Current.Value = provider.GetCustomToolset(JetBrains.Util.FileSystemPath.Parse(custom));
    Assert.Equal(custom, settings.GetValue((JetBrains.ProjectModel.BuildTools.BuildToolSettings s) => s.DotNetCliExePath));
    // The first offered value is a detected host with a path; this needs at least one .NET runtime
    // on the machine, or the index throws.
    var offered = Assert.IsType<JetBrains.MelbeTra.Features.SolBuilderDuo.Options.Toolsets.ToolsetOptionValueWithPath>(provider.AllPossibleValues[0]);
    provider.Current.Value = offered;
    // The offered values follow the detector's order, so the first one's path is the first
    // detected runtime's exe path.
    Assert.Equal(JetBrains.Application.platforms.DotNetCoreRuntimesDetector.DetectDotNetCoreRuntimes()[0].ExePath.FullPath,
      settings.GetValue((JetBrains.ProjectModel.BuildTools.BuildToolSettings s) => s.DotNetCliExePath));
  }
  // The C# naming page goes to the IDE by the converter of C# naming pages: its rules with their
  // policies, and a policy that the IDE changes comes back to the page's rule.
  [Fact]
  public void TheCSharpNamingPageSendsItsRulesAndTakesTheIdesChanges()
  {
    using var definition = Lifetime.Define();
    var (_, container, _) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    // The page is built here, not loaded through a dialog, with one rule item named Fields that
    // has prefix _ and style aaBb.
    var page = new JetBrains.MelbeTra.Feature.Services.CSharp.Naming.CSharpNamingOptionsPage(definition.Lifetime);
    var rule = new JetBrains.MelbeTra.Psi.Naming.Settings.NamingRule { Prefix = "_", NamingStyleKind = JetBrains.MelbeTra.Psi.Naming.Settings.NamingStyleKinds.aaBb };
    var item = new JetBrains.MelbeTra.Feature.Services.Naming.UI.NamingRuleItem(definition.Lifetime, "Fields", new JetBrains.MelbeTra.Psi.Naming.Settings.NamingPolicy(rule));
    page.Items.Add(item);
    // Converters are ordered by Priority, lowest number first, and the first one applicable to the
    // page converts it, so a lower number wins over other converters that also apply.
    var converter = container.GetComponents(typeof(JetBrains.Rider.Backend.Features.Settings.OptionsPage.IOptionPageConverter))
      .Cast<JetBrains.Rider.Backend.Features.Settings.OptionsPage.IOptionPageConverter>().OrderBy(c => c.Priority).First(c => c.IsApplicable(page));
    var content = Assert.IsType<JetBrains.Rider.Model.CSharpNamingPageContent>(converter.Convert(definition.Lifetime, page));
    var sent = Assert.Single(content.Items).Policy.Value;
    // The policy comes over with its inspection on, though only the rule was set here.
    Assert.Equal((JetBrains.Rider.Model.NamingStyleKinds.aaBb, "_", true), (sent.Rule.Kind, sent.Rule.Prefix, sent.EnableInspection));
    // The IDE's rule takes kind, prefix and suffix in that order: AA_BB, no prefix and suffix _,
    // with inspection off.
    content.Items[0].Policy.Value = new JetBrains.Rider.Model.NamingPolicy(new JetBrains.Rider.Model.NamingRule(JetBrains.Rider.Model.NamingStyleKinds.AA_BB, "", "_"),
      new System.Collections.Generic.List<JetBrains.Rider.Model.NamingRule>(), false);
    // The change has reached the item's policy by the time the assignment returns, with no wait.
    var taken = item.Policy.Value;
    // Kind, suffix and inspection flag all come back from the IDE's value.
    Assert.Equal((JetBrains.MelbeTra.Psi.Naming.Settings.NamingStyleKinds.AA_BB, "_", false), (taken.NamingRule.NamingStyleKind, taken.NamingRule.Suffix, taken.EnableInspection));
  }
  // The generated code's page goes to the IDE as a simple page: the masks of generated files, with
  // the names of generated regions beside them; the masks that the IDE sets are the settings'.
  [Fact]
  public void TheGeneratedCodePageWritesTheMasksThatTheIdeSets()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    JetBrains.Rider.Model.SettingsViewModel model = null;
    scheduler.Queue(() => model = new JetBrains.Rider.Model.SettingsViewModel(lifetime, protocol));
    var (_, container, _) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    JetBrains.Rider.Model.OptionsPageInfo body = null;
    scheduler.Queue(() =>
    {
      var dialog = new JetBrains.Rider.Model.OptionsDialog(null);
      model.OptionsDialog.Value = dialog;
      var page = new JetBrains.Rider.Model.LoadedOptionsPage();
      page.Body.Advise(lifetime, value => body = value);
      // This page id asks the backend for the generated code page.
      dialog.LoadedPages[new JetBrains.Rider.Model.PageId("RiderCodeInspectionGeneratedSettings")] = page;
    });
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => body == null, System.TimeSpan.FromSeconds(30));
    // The content is a simple page; exactly one of its options is two-sided, with masks on the
    // left and region names on the right.
    var sides = ((JetBrains.Rider.Model.SimpleOptionsPageContent)body.Content).Options.OfType<JetBrains.Rider.Model.TwoSidedOptionItem>().Single();
    var masks = Assert.IsType<JetBrains.Rider.Model.StringSetOptionItem>(sides.Left);
    Assert.IsType<JetBrains.Rider.Model.StringSetOptionItem>(sides.Right);
    // Masks are set on the IDE thread and reach the store later, so the store is polled below.
    scheduler.Queue(() => masks.Items.Value = new System.Collections.Generic.List<string> { "*.g.cs" });
    var settings = container.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
    // The mask set is read as the keys of an indexed setting.
    System.Collections.Generic.ICollection<string> Masks() =>
      settings.EnumIndexedValues(JetBrains.MelbeTra.Psi.GeneratedCode.Settings.GeneratedCodeSettingsAccessor.GeneratedFileMasks).Keys;
    // Waits until any mask is stored; the assertion then needs exactly *.g.cs and nothing else.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => Masks().Count == 0, System.TimeSpan.FromSeconds(30));
    Assert.Equal(new[] { "*.g.cs" }, Masks());
  }
  // Asked to copy a layer's settings, the backend lists the other layers in the IDE's dialog and
  // copies to the layer that the IDE picks.
  [Fact]
  public void TheLayersCopyDialogCopiesToTheLayerThatTheIdePicks()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    JetBrains.Rider.Model.LayersModel model = null;
    // The layers model is bound before the backend opens so the dialog signal is heard.
    scheduler.Queue(() => model = new JetBrains.Rider.Model.LayersModel(lifetime, protocol));
    var (_, container, _) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    JetBrains.Rider.Model.SelectLayerDialog dialog = null;
    // dialog holds the last dialog the backend shows.
    scheduler.Queue(() => model.SelectLayerDialog.Advise(lifetime, value => dialog = value));
    var layers = container.GetComponent<JetBrains.Application.Settings.UserInterface.UserFriendlySettingsLayers>();
    // The one user-editable layer is the source of the copy.
    var source = layers.UserEditableLayers.Single();
    // A second layer over the same store context is built here to be the target, under this
    // display name.
    var shared = new JetBrains.Application.Settings.UserInterface.UserFriendlySettingsLayer("Solution team-shared", 1, false, source.SettingsStoreContext);
    JetBrains.Application.Settings.UserInterface.UserFriendlySettingsLayer copiedTo = null;
    // source and shared are both offered; the last callback records the layer that the copy goes
    // to.
    container.GetComponent<JetBrains.Application.UI.Options.OptionsDialog.Layers.Actions.ISettingsCopier>().ShowMoarDialog(lifetime, source, layers,
      new[] { source, shared }, null, null, null, null, (layer, _) => copiedTo = layer);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => dialog == null, System.TimeSpan.FromSeconds(30));
    // The source is left out of the list, so only the shared layer is listed.
    var listed = Assert.Single(dialog.Layers);
    Assert.Equal("Solution team-shared", scheduler.OnIde(() => listed.DisplayName.Value));
    // Closing the dialog with the listed layer's id is the IDE's pick.
    scheduler.Queue(() => dialog.Close.Fire(listed.Id));
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => copiedTo == null, System.TimeSpan.FromSeconds(30));
    // The copy goes to the very layer object built above.
    Assert.Same(shared, copiedTo);
  }
  // The IDE follows the backend's WinForms designer settings: the IDE's settings model gets them
  // when the solution opens, and again when they change.
  [Fact]
  public void TheIdeGetsTheDesignerSettingsAndTheirChanges()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    JetBrains.Rider.Model.SettingsModel model = null;
    scheduler.Queue(() => model = new JetBrains.Rider.Model.SettingsModel(lifetime, protocol));
    var (_, container, _) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    // model is set on the IDE thread, so the wait first needs it there, then needs WinFormsEnabled
    // to hold a value, which the backend sends at open.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => model == null || !scheduler.OnIde(() => model.WinFormsEnabled.Maybe.HasValue), System.TimeSpan.FromSeconds(30));
    var settings = container.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
    var enabled = settings.GetValue((JetBrains.Rider.Backend.Features.Designer.WinForms.Settings.WinFormsDesignerSettings s) => s.Enabled);
    Assert.Equal(enabled, scheduler.OnIde(() => model.WinFormsEnabled.Value));
    // Flipping and then restoring makes each step a real change the IDE must see, and leaves the
    // setting as it was.
    foreach (var value in new[] { !enabled, enabled })
    {
      settings.SetValue((JetBrains.Rider.Backend.Features.Designer.WinForms.Settings.WinFormsDesignerSettings s) => s.Enabled, value);
      // Each change reaches the IDE asynchronously, so the loop waits for each value.
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => scheduler.OnIde(() => model.WinFormsEnabled.Value) != value, System.TimeSpan.FromSeconds(30));
      Assert.Equal(value, scheduler.OnIde(() => model.WinFormsEnabled.Value));
    }
  }
  // The IDE's settings export writes the settings of the categories that it checks to a file, and its
  // import writes them back from that file to the global layer.
  [Fact]
  public void TheSettingsExportedToAFileAreImportedBack()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    JetBrains.Rider.Model.SettingsHelperModel model = null;
    scheduler.Queue(() => model = new JetBrains.Rider.Model.SettingsHelperModel(lifetime, protocol));
    var (_, container, _) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    // Waits until the model exists on the IDE thread and the backend has marked it ready.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => model == null || !scheduler.OnIde(() => model.IsReady.Value), System.TimeSpan.FromSeconds(30));
    var settings = container.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
    var enabled = settings.GetValue((JetBrains.Rider.Backend.Features.Designer.WinForms.Settings.WinFormsDesignerSettings s) => s.Enabled);
    // The flipped value is what the export writes, so the imported value can be told apart from
    // the start value.
    settings.SetValue((JetBrains.Rider.Backend.Features.Designer.WinForms.Settings.WinFormsDesignerSettings s) => s.Enabled, !enabled);
    // The backend answers on this thread's dispatcher, which runs while the answer is awaited.
    TRes Call<TReq, TRes>(JetBrains.Rd.Tasks.RdCall<TReq, TRes> call, TReq request)
    {
      // Start sends the request; the task's Result property stays null until the answer is in.
      var task = call.Start(request);
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => task.Result.Value == null, System.TimeSpan.FromSeconds(30));
      // Unwrap turns the answer into its value.
      return task.Result.Value.Unwrap();
    }
    System.Collections.Generic.List<string> Categories(JetBrains.Rider.Model.SettingsHelperSessionModel session)
    {
      // Setting the session on the IDE thread hands it to the backend.
      scheduler.Queue(() => model.Session.Value = session);
      // The session counts as bound once its own binding is done, its calls' included (IsBound holds from the start of it).
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !scheduler.OnIde(() => session.IsBoundProperty.Value), System.TimeSpan.FromSeconds(30));
      // Only the category names are kept for the assertions.
      return Call(session.GetAvailableSettingsCategory, JetBrains.Core.Unit.Instance).Select(category => category.Name).ToList();
    }
    var export = new JetBrains.Rider.Model.ExportSessionModel();
    Assert.Contains("WinFormsDesignerSettings", Categories(export));
    // The export writes only the listed category and answers with the file it wrote, which the
    // import session then reads.
    var file = Call(export.WriteToTempFile, new System.Collections.Generic.List<string> { "WinFormsDesignerSettings" });
    // Putting the start value back means the import must change it for the check below to pass.
    settings.SetValue((JetBrains.Rider.Backend.Features.Designer.WinForms.Settings.WinFormsDesignerSettings s) => s.Enabled, enabled);
    var import = new JetBrains.Rider.Model.ImportSessionModel(file);
    // The file holds exactly the one exported category.
    Assert.Equal(new[] { "WinFormsDesignerSettings" }, Categories(import));
    // The import writes the category to the layer and answers true.
    Assert.True(Call(import.WriteToLayer, new System.Collections.Generic.List<string> { "WinFormsDesignerSettings" }));
    // The flipped value is back, read from the file.
    Assert.Equal(!enabled, settings.GetValue((JetBrains.Rider.Backend.Features.Designer.WinForms.Settings.WinFormsDesignerSettings s) => s.Enabled));
    // Restores the start value for later runs.
    settings.SetValue((JetBrains.Rider.Backend.Features.Designer.WinForms.Settings.WinFormsDesignerSettings s) => s.Enabled, enabled);
  }
  // The settings layers' action that adds a layer from a URI asks the IDE for it, and the settings
  // file there is read as a layer injected into the global one: its values stand where the global
  // layer has none.
  [Fact]
  public void TheLayerAddedFromAUriIsReadUnderTheGlobalLayer()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var file = Path.Combine(Directory.CreateTempSubdirectory("layer").FullName, "Injected.DotSettings");
    // The entry key is the settings class's full type name, a dot and the property name.
    var key = typeof(JetBrains.Rider.Backend.Features.Designer.WinForms.Settings.WinFormsDesignerSettings).FullName + ".IsDesignerExceptionPopupActive";
    // The file sets that one entry to True.
    File.WriteAllText(file, "<Settings><Entry Key=\"" + key + "\">True</Entry></Settings>");
    // Every edit-text request of the IDE's dialog model is answered with the file's path, which is
    // the URI the action gets.
    scheduler.Queue(() => ((JetBrains.Rd.Tasks.RdCall<JetBrains.Rider.Model.Dialog.EditTextRequest, string>)new JetBrains.Rider.Model.Dialog.DialogModel(lifetime, protocol).EditText)
      .Set(_ => file));
    var (_, container, _) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    var settings = container.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
    // Before the action runs, the value is false.
    Assert.False(settings.GetValue((JetBrains.Rider.Backend.Features.Designer.WinForms.Settings.WinFormsDesignerSettings s) => s.IsDesignerExceptionPopupActive));
    // The action is created from the container so it takes its components from there.
    var action = (JetBrains.Application.UI.ActionsRevised.Menu.IExecutableAction)container.CreateInstance(typeof(JetBrains.Rider.Backend.Features.Settings.Layers.InjectExistingFileFromUriLayerIntoInjectedLayersHostActionBase));
    // The data context holds only the container, under the component-container constant's name.
    var context = JetBrains.Application.DataContext.DataContexts.Instance.CreateWithDataRules(lifetime,
      new System.Collections.Generic.Dictionary<string, object> { [JetBrains.Application.DataContext.DataConstants.COMPONENT_CONTAINER.Name] = container });
    // Update returns true, so the action is available in this context.
    Assert.True(action.Update(context, new JetBrains.Application.UI.Actions.ActionPresentation(), () => false));
    action.Execute(context, () => { });
    // After Execute, the same read gives the injected file's True.
    Assert.True(settings.GetValue((JetBrains.Rider.Backend.Features.Designer.WinForms.Settings.WinFormsDesignerSettings s) => s.IsDesignerExceptionPopupActive));
  }
  // The inspections' severity page goes to the IDE by its converter: its groups of inspections with
  // the severities offered and chosen; a severity that the IDE chooses is the inspection's setting.
  [Fact]
  public void TheInspectionSeverityPageWritesTheSeverityThatTheIdeChooses()
  {
    using var definition = Lifetime.Define();
    var (_, container, _) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var settings = container.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
    // The user's global settings keep what an earlier run chose.
    settings.RemoveIndexedValue(JetBrains.MelbeTra.Feature.Services.Daemon.HighlightingSettingsAccessor.InspectionSeverities, "UnusedLocal");
    // A manager with one configurable item, UnusedLocal in group CodeSmell with WARNING as its
    // default, so the page has one section, one group and one inspection.
    var manager = new JetBrains.MelbeTra.Feature.Services.Daemon.HighlightingSettingsManager(new[]
      { new JetBrains.MelbeTra.Feature.Services.Daemon.ConfigurableSeverityItem("UnusedLocal", "CodeSmell", "Unused local", JetBrains.MelbeTra.Feature.Services.Daemon.Severity.WARNING) });
    try
    {
      var page = new JetBrains.MelbeTra.Daemon.SolutionAnalysis.OptionPages.InspectionSeverityPage.CodeInspectionSeverityPage(definition.Lifetime, manager,
        new JetBrains.Application.UI.Options.OptionsSettingsSmartContext(container.GetComponent<ISettingsStore>()));
      var converter = container.GetComponents(typeof(JetBrains.Rider.Backend.Features.Settings.OptionsPage.IOptionPageConverter))
        .Cast<JetBrains.Rider.Backend.Features.Settings.OptionsPage.IOptionPageConverter>().OrderBy(c => c.Priority).First(c => c.IsApplicable(page));
      var content = Assert.IsType<JetBrains.Rider.Model.InspectionSeverityPageContent>(converter.Convert(definition.Lifetime, page));
      // The three Single calls require one section, one group in it and one inspection in that
      // group.
      var item = Assert.IsType<JetBrains.Rider.Model.SingleInspectionModel>(Assert.Single(Assert.Single(Assert.Single(content.Items).Groups).Items));
      // The inspection starts enabled, at the default WARNING.
      Assert.Equal(((int)JetBrains.MelbeTra.Feature.Services.Daemon.Severity.WARNING, true), (item.Severity.Value.Value, item.IsEnabled.Value));
      // Changing the severity on the model writes it to the settings, which the store is then
      // polled for.
      item.Severity.Value.Value = (int)JetBrains.MelbeTra.Feature.Services.Daemon.Severity.ERROR;
      JetBrains.MelbeTra.Feature.Services.Daemon.Severity Chosen() =>
        settings.GetIndexedValue(JetBrains.MelbeTra.Feature.Services.Daemon.HighlightingSettingsAccessor.InspectionSeverities, "UnusedLocal");
      // The wait ends only when the stored severity is ERROR and the item also offers a reset.
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => Chosen() != JetBrains.MelbeTra.Feature.Services.Daemon.Severity.ERROR || !item.CanResetSeverity.Value, System.TimeSpan.FromSeconds(30));
      Assert.Equal(JetBrains.MelbeTra.Feature.Services.Daemon.Severity.ERROR, Chosen());
      Assert.True(item.CanResetSeverity.Value);
    }
    finally
    {
      // Removes UnusedLocal's severity so the ERROR does not stay in the global settings.
      settings.RemoveIndexedValue(JetBrains.MelbeTra.Feature.Services.Daemon.HighlightingSettingsAccessor.InspectionSeverities, "UnusedLocal");
    }
  }
  // The code style page goes to the IDE by its converter: its entries as options with their values and
  // severities; a value and a severity that the IDE chooses are the entry's settings.
  [Fact]
  public void TheCodeStylePageWritesTheValueAndSeverityThatTheIdeChooses()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var (_, container, _) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var store = container.GetComponent<ISettingsStore>();
    var settings = store.BindToContextTransient(ContextRange.ApplicationWide);
    var severities = JetBrains.MelbeTra.Feature.Services.Daemon.HighlightingSettingsAccessor.InspectionSeverities;
    // The current flag is kept so the finally block can put it back.
    var before = settings.GetValue((JetBrains.MelbeTra.Psi.Format.GeneralVirtualIndentingSettings s) => s.EnableVirtualIndenting);
    // With no stored severity for VirtualIndent, the item starts from its WARNING default.
    settings.RemoveIndexedValue(severities, "VirtualIndent");
    try
    {
      var options = new JetBrains.Application.UI.Options.OptionsSettingsSmartContext(store);
      // The value editor is bound to the virtual-indenting flag's scalar entry in the schema.
      var editor = new JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels.ValueEditors.BoolValueEditorViewModel(lifetime, options,
        settings.Schema.GetScalarEntry((JetBrains.MelbeTra.Psi.Format.GeneralVirtualIndentingSettings s) => s.EnableVirtualIndenting));
      // The severity item is keyed VirtualIndent, with WARNING as its default.
      var severity = new JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels.SeverityItem(lifetime, options, "VirtualIndent",
        JetBrains.MelbeTra.Feature.Services.Daemon.Severity.WARNING);
      // One code style entry pairs the editor and the severity, and the page is built with only
      // that entry.
      var page = new JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.CodeStylePage(lifetime, container,
        new[] { new JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels.CodeStyleEntry("Indent code virtually", editor, severity) });
      var converter = container.GetComponents(typeof(JetBrains.Rider.Backend.Features.Settings.OptionsPage.IOptionPageConverter))
        .Cast<JetBrains.Rider.Backend.Features.Settings.OptionsPage.IOptionPageConverter>().OrderBy(c => c.Priority).First(c => c.IsApplicable(page));
      var content = Assert.IsType<JetBrains.Rider.Model.CodeStylePageContent>(converter.Convert(lifetime, page));
      var option = Assert.IsType<JetBrains.Rider.Model.CodeStyleBoolOption>(Assert.Single(content.Options));
      // The option sends the flag as it stands and the severity as its integer.
      Assert.Equal((before, (int)JetBrains.MelbeTra.Feature.Services.Daemon.Severity.WARNING), (option.Value.Value, option.Severity.Value.Value));
      // Both changes reach the settings by the time the assignments return, so the reads below
      // need no wait.
      option.Value.Value = !before;
      option.Severity.Value.Value = (int)JetBrains.MelbeTra.Feature.Services.Daemon.Severity.ERROR;
      Assert.Equal(!before, settings.GetValue((JetBrains.MelbeTra.Psi.Format.GeneralVirtualIndentingSettings s) => s.EnableVirtualIndenting));
      Assert.Equal(JetBrains.MelbeTra.Feature.Services.Daemon.Severity.ERROR, settings.GetIndexedValue(severities, "VirtualIndent"));
    }
    finally
    {
      // Restores the flag and removes the severity, pass or fail.
      settings.SetValue((JetBrains.MelbeTra.Psi.Format.GeneralVirtualIndentingSettings s) => s.EnableVirtualIndenting, before);
      settings.RemoveIndexedValue(severities, "VirtualIndent");
    }
  }
}
