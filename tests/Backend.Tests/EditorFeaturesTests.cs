using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;
using Completion = JetBrains.MelbeTra.Feature.Services.CodeCompletion;
using ExternalCompletionJob = JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine.Completion.ExternalProviders.ExternalCompletionJob;
using ExternalProvidersRegister = JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine.Completion.ExternalProviders.ExternalProvidersRegister;
using Generators = JetBrains.MelbeTra.Feature.Services.Generate;
using ILookupItem = JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems.ILookupItem;

// The editor features of the backend: each request of the IDE runs through the
// feature's own code to the code model and back.
public class EditorFeaturesTests
{
  // Opens a document of the solution in the IDE, with the extensions given, and waits until the backend holds it.
  internal static RdDocumentId OpenDocument(Solution solution, JetBrains.Collections.Viewable.IScheduler scheduler, string path, string text, params DocumentExtension[] extensions)
  {
    var documentId = new RdFileDocumentId(path);
    var document = new RdDocumentModel(CreationSide.Frontend, new List<DocumentExtension>(extensions), false);
    scheduler.Queue(() =>
    {
      solution.DocumentsOperationModel.Documents.Add(documentId, document);
      document.Text.Reset(text);
    });
    // The document is bound before the map holds it: wait for both.
    Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => document.IsBound && solution.DocumentsOperationModel.Documents.ContainsKey(documentId)), TimeSpan.FromSeconds(10)));
    return documentId;
  }

  // The IDE asks whether a piece of code is C# of a document: the backend answers through the C#
  // language's checker; for a document it does not hold, it answers with an error.
  [Fact]
  public void ChecksTheSyntaxOfCodeInTheLanguageOfADocument()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A {}");
    var (known, unknown) = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var documentId = OpenDocument(solution, scheduler, Path.Combine(folder, "A.cs"), "class A {}");
      var call = solution.GetRiderPsiFeaturesModel().CheckCodeSyntax;
      CheckCodeResult Ask(RdDocumentId id)
      {
        CheckCodeResult result = null;
        SpinWait.SpinUntil(() => { try { result = call.Sync(new CheckCodeSyntaxParams(id, "var a = 1;")); return true; } catch (Exception) { return false; } }, TimeSpan.FromSeconds(10));
        return result;
      }
      return (Ask(documentId), Ask(new RdFileDocumentId(Path.Combine(folder, "B.cs"))));
    });
    Assert.Equal(new CheckCodeSuccess(true), known);
    Assert.Equal(new CheckCodeError("Psi file not found"), unknown);
  }

  // The IDE asks the breadcrumbs at an offset of an open document: the backend answers them from
  // the declarations around the offset (none, as the code model's stand-in parses nothing).
  [Fact]
  public void AnswersTheBreadcrumbsThatTheIdeAsksAtAnOffset()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A { void M() {} }");
    var crumbs = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var extension = new CrumbsDocumentExtension();
      OpenDocument(solution, scheduler, Path.Combine(folder, "A.cs"), "class A { void M() {} }", extension);
      var session = new CrumbSession(1, 15);
      scheduler.Queue(() => extension.CrumbSession.Value = session);
      SpinWait.SpinUntil(() => scheduler.OnIde(() => session.Crumbs.HasValue), TimeSpan.FromSeconds(10));
      return scheduler.OnIde(() => session.Crumbs.HasValue ? session.Crumbs.Value : null);
    });
    Assert.NotNull(crumbs);
    Assert.Empty(crumbs);
  }

  // Asks a call of the backend until the backend's side of it is bound: the answer, or the message of
  // the error that the backend answered with.
  internal static string Answer<TReq, TRes>(IRdCall<TReq, TRes> call, TReq request)
  {
    string answer = null;
    SpinWait.SpinUntil(() =>
    {
      try { answer = "answered: " + call.Sync(request, new JetBrains.Rd.Tasks.RpcTimeouts(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(2))); }
      catch (TimeoutException) { return false; }
      catch (Exception e) { if (e.Message.Contains("not bound") || e.Message.Contains("No handler")) return false; answer = "error: " + e.Message; }
      return true;
    }, TimeSpan.FromSeconds(20));
    return answer;
  }

  // The IDE asks the backend to format a range of an open document in a language: the formatter
  // host formats its code-model file (which the stand-in leaves as it is) and answers; a document
  // that is not open, or a language that the code model does not know, is answered with an error.
  [Fact]
  public void FormatsARangeOfAnOpenDocument()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A {}");
    var answers = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var documentId = OpenDocument(solution, scheduler, Path.Combine(folder, "A.cs"), "class A {}");
      var call = solution.GetFormatterModel().DoFormatDocument;
      var range = new RdTextRange(0, 10);
      return new[]
      {
        Answer(call, new RdDocumentRange(documentId, range, new RdLanguage("CSHARP"))),
        Answer(call, new RdDocumentRange(new RdFileDocumentId(Path.Combine(folder, "B.cs")), range, new RdLanguage("CSHARP"))),
        Answer(call, new RdDocumentRange(documentId, range, new RdLanguage("COBOL")))
      };
    });
    Assert.StartsWith("answered", answers[0]);
    Assert.Contains("psiSourceFile == null", answers[1]);
    Assert.Contains("psiLanguageType == null", answers[2]);
  }

  // The IDE's hover asks the documentation at an offset of an editor: the quick documentation host
  // makes the hover's context and answers without a popup, as no element is declared there in the
  // code model's stand-in (it suppresses hovers on no element); a link of a popup cannot be fetched
  // before a hover has shown one.
  [Fact]
  public void AnswersTheQuickDocumentationOfAHover()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A {}");
    var answers = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var documentId = OpenDocument(solution, scheduler, Path.Combine(folder, "A.cs"), "class A {}");
      var document = scheduler.OnIde(() => solution.DocumentsOperationModel.Documents[documentId]);
      var editorId = new TextControlId(documentId, TextControlLocation.Editor, 1);
      scheduler.Queue(() => document.TextControls.Add(editorId, new TextControlModel()));
      var quickDoc = solution.GetQuickDocHostModel();
      return new[]
      {
        Answer(quickDoc.StartLightweightQuickDocSession, new LightweightQuickDocRequest(editorId, 6)),
        Answer(quickDoc.FetchInfoByLinkLight, "psi_element://T:A")
      };
    });
    Assert.Equal("answered: ", answers[0]);
    Assert.Contains("myLastQuickDocNavigationContext", answers[1]);
  }

  // The IDE asks for the popup of the actions at the caret (Alt+Enter): the solution's alt-enter
  // controller (a component of the local client) takes the request and answers with no popup, as
  // the code model's stand-in has no actions.
  [Fact]
  public void AnswersTheIdesRequestForTheActionsAtTheCaret()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var (taken, popup) = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var altEnter = solution.GetRiderAltEnterModel();
      var requested = false;
      scheduler.Queue(() => altEnter.AltEnterPopupRequested.Advise(JetBrains.Lifetimes.Lifetime.Eternal, value => { if (value) requested = true; }));
      SpinWait.SpinUntil(() =>
      {
        scheduler.Queue(() => altEnter.AltEnterPopupRequested.Value = true);
        return SpinWait.SpinUntil(() => scheduler.OnIde(() => requested && !altEnter.AltEnterPopupRequested.Value), TimeSpan.FromSeconds(1));
      }, TimeSpan.FromSeconds(20));
      return scheduler.OnIde(() => (requested && !altEnter.AltEnterPopupRequested.Value, altEnter.AltEnterPopup.Value));
    });
    Assert.True(taken, "the backend did not take the request");
    Assert.Null(popup);
  }

  // The spell checker of the IDE: the backend hands it its dictionary and the settings layers of the
  // user's words; the dialog of the user's words opens with the words of the settings, and the
  // words it saves are there when it opens again.
  [Fact]
  public void EditsTheUsersWordsOfTheSpellChecker()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var word = "Wordz" + Guid.NewGuid().ToString("N");
    var (layers, first, saved, second) = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var model = solution.GetSpellCheckerModel();
      SpinWait.SpinUntil(() => scheduler.OnIde(() => model.RdDictionary.Value != null && model.DictionaryLayers.Value.Count > 0), TimeSpan.FromSeconds(20));
      EditDictionaryDialog Open()
      {
        var dialog = new EditDictionaryDialog();
        scheduler.Queue(() => model.EditDictionaryDialog.Value = dialog);
        SpinWait.SpinUntil(() => scheduler.OnIde(() => dialog.Content.HasValue), TimeSpan.FromSeconds(20));
        return dialog;
      }
      List<string> Words(EditDictionaryDialog opened) => scheduler.OnIde(() => opened.Content.Value.Words);
      var dialog = Open();
      var before = Words(dialog);
      var answer = Answer(dialog.Save, new EditDictionarySaveRequest(null, new List<string>(before) { word }));
      return (scheduler.OnIde(() => model.DictionaryLayers.Value.ConvertAll(layer => layer.Layer)), before, answer, Words(Open()));
    });
    Assert.Equal(new[] { "This computer" }, layers);
    Assert.DoesNotContain(word, first);
    Assert.StartsWith("answered", saved);
    Assert.Contains(word, second);
  }

  // The grammar checker's target of a proto comment, a markup attribute or markup text reaches the
  // IDE's editor as a model of its kind of text, with the inspection that suppresses its mistakes.
  [Fact]
  public void MakesTheGrammarCheckersTargetsOfProtoCommentsAndMarkup()
  {
    using var definition = JetBrains.Lifetimes.Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var creator = solution.GetComponent<JetBrains.Rider.Backend.Features.ReSpeller.Daemon.RiderGrammarMarkHighlighterModelCreator>();
    string Target(JetBrains.MelbeTra.Features.ReSpeller.Daemon.CheckingContext context)
    {
      var ranges = new[] { new GrammarCheckerTextRange(GrammarCheckerRangeType.UseForGrammarCheck, new RdTextRange(0, 4)) };
      var data = new JetBrains.Rider.Backend.Features.ReSpeller.Daemon.RiderGrammarCheckerData(Array.Empty<JetBrains.MelbeTra.Psi.Tree.ITreeNode>(), ranges, context, JetBrains.DocumentModel.DocumentRange.InvalidRange);
      var highlighting = new JetBrains.Rider.Backend.Features.ReSpeller.Daemon.RiderRangeToGrammarCheckHighlighting(JetBrains.DocumentModel.DocumentRange.InvalidRange, context, data);
      var highlighter = new JetBrains.TextControl.DocumentMarkup.DocumentMarkup(null).AddHighlighter(new JetBrains.Util.TextRange(0, 4), highlighting.AttributeId, 0, highlighting);
      var model = (GrammarCheckerTargetRangeHighlighterModel)creator.CreateModel(1, new RdDocumentVersion(1), highlighter, 0);
      return $"{model.Data.Type} {model.Data.SeverityId}";
    }
    Assert.Equal(new[] { "COMMENT GrammarMistakeInComment", "OTHER GrammarMistakeInMarkupAttribute", "OTHER GrammarMistakeInMarkupText" },
      new[] { Target(JetBrains.MelbeTra.Features.ReSpeller.Daemon.CheckingContext.ProtoComment), Target(JetBrains.MelbeTra.Features.ReSpeller.Daemon.CheckingContext.MarkupAttribute),
        Target(JetBrains.MelbeTra.Features.ReSpeller.Daemon.CheckingContext.MarkupText) });
  }

  // The IDE asks the lookup of the current hotspot of a live template being filled in: the live
  // template host looks the variable's macro up among the product's macros (none here) and answers
  // an empty lookup that takes the focus at once.
  [Fact]
  public void AnswersTheLookupOfAHotspotOfALiveTemplate()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var lookup = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var macro = new LiveTemplateMacroModel("suggestVariableName", new List<LiveTemplateMacroArgumentModel>());
      var variable = new LiveTemplateVariableModel("name", "value", new List<RdTextRange> { new RdTextRange(4, 9) }, macro);
      LiveTemplateLookupModel answer = null;
      SpinWait.SpinUntil(() =>
      {
        try { answer = solution.GetLiveTemplateHost().RequestLookupItems.Sync(new LiveTemplateSnapshotModel(new List<LiveTemplateVariableModel> { variable }, 0, 9)); return true; }
        catch (Exception) { return false; }
      }, TimeSpan.FromSeconds(20));
      return answer;
    });
    Assert.NotNull(lookup);
    Assert.Empty(lookup.Items);
    Assert.Equal(LookupFocusBehaviourModel.Hard, lookup.FocusBehaviour);
  }

  // The IDE asks the inspections that it can run on code: the inspection host lists the
  // configurable inspections of the highlighting settings (no part registers one here).
  [Fact]
  public void ListsTheInspectionsThatTheIdeCanRun()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var answer = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      JetBrains.Rider.Model.Inspections.RiderGetRunnableInspectionsCallResult result = null;
      SpinWait.SpinUntil(() =>
      {
        try { result = JetBrains.Rider.Model.Inspections.InspectionsModelEx.GetInspectionsModel(solution).GetRunnableInspections.Sync(JetBrains.Core.Unit.Instance); return true; }
        catch (Exception) { return false; }
      }, TimeSpan.FromSeconds(20));
      return result;
    });
    Assert.NotNull(answer);
    Assert.Empty(answer.Inspections);
  }

  // The IDE opens the spell checker's options page: its check boxes of what the checker checks, and
  // the text of the user's words, whose words (what the text splitter takes as words) the page
  // writes into the settings.
  [Fact]
  public void TheSpellCheckersOptionsPageWritesTheUsersWords()
  {
    using var definition = JetBrains.Lifetimes.Lifetime.Define();
    var scheduler = JetBrains.Collections.Viewable.SingleThreadScheduler.RunOnSeparateThread(definition.Lifetime, "Test IDE");
    var wire = new JetBrains.Rd.Impl.SocketWire.Server(definition.Lifetime, scheduler, null, "Test IDE");
    var (container, _) = Program.ComposeShell(definition.Lifetime, new[] { "/Port=" + wire.Port });
    var settings = container.GetComponent<JetBrains.Application.Settings.ISettingsStore>().BindToContextTransient(JetBrains.Application.Settings.ContextRange.ApplicationWide);
    var before = JetBrains.MelbeTra.Features.ReSpeller.Settings.SpellCheckingSettingsUtil.GetIgnoredWords(settings);
    try
    {
      var page = (JetBrains.IDE.UI.Options.BeSimpleOptionsPage)container.GetComponent<JetBrains.IDE.UI.Options.OptionsPagesHost>().CreatePage(definition.Lifetime, "SpellingScopeSettings");
      Assert.Equal(11, System.Linq.Enumerable.Count(System.Linq.Enumerable.OfType<JetBrains.Rider.Model.UIAutomation.BeCheckbox>(page.Content.Items)));
      System.Linq.Enumerable.Single(System.Linq.Enumerable.OfType<JetBrains.Rider.Model.UIAutomation.BeTextBox>(page.Content.Items)).Text.Value = "Alpha, beta 42\nzeta";
      Assert.Equal(new[] { "Alpha", "beta", "zeta" }, System.Linq.Enumerable.OrderBy(JetBrains.MelbeTra.Features.ReSpeller.Settings.SpellCheckingSettingsUtil.GetIgnoredWords(settings), word => word, StringComparer.Ordinal));
    }
    finally
    {
      JetBrains.MelbeTra.Features.ReSpeller.Settings.SpellCheckingSettingsUtil.SetIgnoredWords(settings, before);
    }
  }

  // A completion session of an editor of the solution: the register starts the external providers
  // (the analyzer worker's provider, which answers nothing with no worker running); the C# provider
  // of the session takes in its quick pass the items of the finished providers only, once, and drops
  // them again where the worker's items are not preferred.
  [Fact]
  public void CompletionTakesTheItemsOfTheExternalProviders()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Lib.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework><EnableDefaultCompileItems>false</EnableDefaultCompileItems></PropertyGroup><ItemGroup><Compile Include=\"A.cs\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A { void M() { this.T } }");
    using var definition = JetBrains.Lifetimes.Lifetime.Define();
    var (_, container, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var project = System.Linq.Enumerable.Single(solution.GetAllProjects());
    JetBrains.ProjectModel.IProjectFile file = null;
    Assert.True(SpinWait.SpinUntil(() => (file = System.Linq.Enumerable.SingleOrDefault(JetBrains.ProjectModel.ProjectItemsEx.GetAllProjectFiles(project, f => f.Name == "A.cs"))) != null, TimeSpan.FromSeconds(20)));
    var document = solution.GetComponent<JetBrains.DocumentManagers.DocumentManager>().GetOrCreateDocument(file);
    var editor = container.GetComponent<JetBrains.TextControl.TextControlsManagement.TextControlCreator>().CreateTextControl(definition.Lifetime, document);
    editor.Caret.MoveTo(27, JetBrains.TextControl.CaretVisualPlacement.DontScrollIfVisible);
    var full = new JetBrains.MelbeTra.Feature.Services.CodeCompletion.CodeCompletionParameters(JetBrains.MelbeTra.Feature.Services.CodeCompletion.EvaluationMode.Full, JetBrains.Application.DataContext.DataContexts.Instance.Empty);
    var started = solution.GetComponent<ExternalProvidersRegister>().StartProviders(editor, full, definition.Lifetime);
    var roslyn = Assert.Single(started);
    JetBrains.Threading.JetDispatcherEx.WaitInterruptible(roslyn.Task, TimeSpan.FromSeconds(20), definition.Lifetime);
    Assert.Empty(roslyn.Task.Result);

    var range = new JetBrains.DocumentModel.DocumentRange(document, new JetBrains.Util.TextRange(26, 27));
    var item = JetBrains.Rider.Backend.Features.CodeCompletion.ExternalProviders.Roslyn.LookupItems.RoslynLookUpItemFactory.CreatRoslynLookUpItem(
      "ToString", new JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.TextLookupRanges(range, range, true), null, "()");
    var running = new System.Threading.Tasks.TaskCompletionSource<List<ILookupItem>>();
    var jobs = new List<ExternalCompletionJob> { new(System.Threading.Tasks.Task.FromResult(new List<ILookupItem> { item })), new(running.Task) };
    var data = JetBrains.Application.DataContext.DataContexts.Instance.CreateWithDataRules(definition.Lifetime, new Dictionary<string, object> { [ExternalProvidersRegister.CompletionsTaskKey.Name] = jobs });
    var light = new JetBrains.MelbeTra.Feature.Services.CSharp.CodeCompletion.Infrastructure.CSharpCodeCompletionContext(new Completion.CodeCompletionContext(solution, new Completion.CodeCompletionParameters(Completion.EvaluationMode.Light, data)));
    var provider = System.Linq.Enumerable.Single(JetBrains.MelbeTra.Psi.LanguageManager.Instance.GetServices<Completion.ICodeCompletionItemsProvider>(JetBrains.MelbeTra.Psi.CSharp.CSharpLanguage.Instance),
      p => p is JetBrains.Rider.Backend.Features.CodeCompletion.ExternalCompletionProvider);
    var collector = new Completion.ItemsCollector();
    Assert.True(provider.AddLookupItems(light, collector));
    Assert.False(provider.AddLookupItems(light, collector));
    Assert.Equal(new[] { true, false }, System.Linq.Enumerable.Select(jobs, job => job.IsConsumed));
    Assert.Equal(new[] { item }, collector.Items);
    Assert.Equal("ToString", JetBrains.Rider.Backend.Features.CodeCompletion.CodeCompletionUtils.GetShortName(item));
    provider.TransformItems(light, collector);
    Assert.Empty(collector.Items);
  }

  // The IDE opens an implementation view of the element at its caret: the backend's host takes the
  // session, looks for the element (the code model's stand-in has none there), adds no items and tells
  // that its search is done.
  [Fact]
  public void AnswersAnImplementationViewSessionWithItsSearchDone()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var session = new ImplementationViewSessionModel(null, new List<RdDataConstant>());
    var (done, items) = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      scheduler.Queue(() => solution.GetShowImplementationsModel().Session.Value = session);
      return (SpinWait.SpinUntil(() => scheduler.OnIde(() => session.SearchDone.Maybe.HasValue), TimeSpan.FromSeconds(20)), scheduler.OnIde(() => System.Linq.Enumerable.ToList(session.Items)));
    });
    Assert.True(done);
    Assert.Empty(items);
  }

  // The IDE asks the JSON schema of the backend's EditorConfig properties: the backend writes those
  // of the platform's schema (none here: the code model has no formatter settings) as a JSON array.
  [Fact]
  public void AnswersTheJsonSchemaOfTheEditorConfigProperties()
  {
    var schema = BackendTests.WithOpenSolution(Directory.CreateTempSubdirectory("solution").FullName, (solution, _) =>
      Answer(solution.GetEditorConfigModel().RequestMelbeTraJsonSchema, JetBrains.Core.Unit.Instance));
    Assert.Equal("answered: []", schema);
  }

  // The IDE asks the backend to check a full-line suggestion for an open document before it shows
  // it: the backend hands it to the support of the file's language, which puts it into a copy of
  // the file and reports what does not parse or resolve there; the code model has no syntax tree of
  // the file here, so the backend finds nothing to report.
  [Fact]
  public void ChecksAFullLineSuggestionForAnOpenDocument()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A {}");
    var result = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var documentId = OpenDocument(solution, scheduler, Path.Combine(folder, "A.cs"), "class A {}");
      var call = solution.GetRiderFullLineCompletionModel().CheckSemantic;
      CheckSemanticResult answer = null;
      SpinWait.SpinUntil(() => { try { answer = call.Sync(new CheckSemanticArgs(documentId, "int x;", 9, "", new List<int>(), null)); return true; } catch (Exception) { return false; } }, TimeSpan.FromSeconds(10));
      return answer;
    });
    Assert.NotNull(result);
    Assert.Empty(result.Ranges);
  }

  // The IDE's theme chooses the colors of the parameter information's signatures: light until the
  // IDE turns dark, then the dark ones.
  [Fact]
  public void TheParameterInformationsColorsFollowTheIdesTheme()
  {
    using var definition = JetBrains.Lifetimes.Lifetime.Define();
    var (_, container, _) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    JetBrains.Util.Media.JetRgbaColor? Keyword() =>
      JetBrains.MelbeTra.Psi.DeclaredElementPresenterTextStyles.ParameterInfo[JetBrains.MelbeTra.Psi.DeclaredElementPresentationPartKind.Keyword].ForegroundColor;
    var light = Keyword();
    container.GetComponent<JetBrains.RdBackend.Common.Features.Themes.RiderApplicationThemingConfig>().CurrentTheme.Value = JetBrains.Application.UI.Theming.Theme.Dark;
    Assert.Equal("#0000E0FF", light.ToString());
    Assert.Equal("#569CD6FF", Keyword().ToString());
  }

  // The IDE's code cleanup asks the backend's cleanup service: the silent cleanup's profile kept in
  // the settings (else the profiles to choose it from), a profile's description, and a run on a
  // project, which a profile that the settings do not hold ends with an error and a held one makes
  // the recently used profile; a cleanup of the selection that the IDE formats itself (Razor) goes
  // to the IDE with its profile.
  [Fact]
  public void TheCodeCleanupServiceAnswersTheIdesProfilesAndRuns()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup><ItemGroup><Compile Include=\"A.cs\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A {}");
    using var definition = JetBrains.Lifetimes.Lifetime.Define();
    var (ideSolution, scheduler, solution) = ProjectModelJobsTests.OpenWithIde(definition.Lifetime, folder);
    var model = ideSolution.GetCodeCleanupModel();
    TRes Ask<TReq, TRes>(IRdCall<TReq, TRes> call, TReq request)
    {
      IRdTask<TRes> task = null;
      scheduler.Queue(() => task = call.Start(request));
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => task == null || !task.Result.HasValue, TimeSpan.FromSeconds(10));
      return task.Result.Value.Unwrap();
    }
    CodeCleanupResult Run(string profile) => Ask((IRdCall<CodeCleanupArgs, CodeCleanupResult>)model.Run, new CodeCleanupArgs(
      new List<CodeCleanupItem> { new CodeCleanupItem(solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>()
        .GetIdByItem(System.Linq.Enumerable.Single(solution.GetAllProjects())), Array.Empty<RdTextRange>()) }, profile, new List<string>(), false));

    Ask((IRdCall<string, JetBrains.Core.Unit>)model.SetSilentProfile, "");
    Assert.Equal("REFORMAT", Assert.Single(Assert.IsType<ShowDialogToChooseSilentProfile>(Ask((IRdCall<JetBrains.Core.Unit, SilentProfileResult>)model.GetSilentProfile, JetBrains.Core.Unit.Instance)).Profiles).Id);
    Ask((IRdCall<string, JetBrains.Core.Unit>)model.SetSilentProfile, "REFORMAT");
    Assert.Equal("REFORMAT", Assert.IsType<SelectedSilentProfile>(Ask((IRdCall<JetBrains.Core.Unit, SilentProfileResult>)model.GetSilentProfile, JetBrains.Core.Unit.Instance)).Profile.Id);
    var description = Ask((IRdCall<string, CleanupProfileModel>)model.GetProfileDescription, "REFORMAT");
    Assert.True(description.IsReadOnly);
    Assert.Equal("REFORMAT", description.ProfileName.Value);

    Ask((IRdCall<string, JetBrains.Core.Unit>)model.SetRecentlyUsedProfile, "");
    Assert.Contains("Cannot_find_profile", Assert.IsType<Error>(Run("Missing")).Message);
    Assert.IsType<Success>(Run("REFORMAT"));
    Assert.True(Ask((IRdCall<string, ProfileDescriptor>)model.GetProfileDescriptor, "REFORMAT").IsRecentlyUsed);

    string cleanedUpOnIde = null;
    scheduler.Queue(() => ((IRdEndpoint<ProfileDescriptor, JetBrains.Core.Unit>)model.RunCleanupForSelection).Set((_, profile) =>
    {
      cleanedUpOnIde = profile.Id;
      return RdTask.Successful(JetBrains.Core.Unit.Instance);
    }));
    var reformat = solution.GetComponent<JetBrains.MelbeTra.Feature.Services.CodeCleanup.CodeCleanupSettingsComponent>()
      .GetDefaultProfile(JetBrains.MelbeTra.Feature.Services.CodeCleanup.CodeCleanupService.DefaultProfileType.REFORMAT);
    new JetBrains.Rider.Backend.Features.Intentions.CodeCleanup.FrontendCleanupAction(null, "Reformat", reformat, null).Execute(solution, null);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => cleanedUpOnIde == null, TimeSpan.FromSeconds(10));
    Assert.Equal("REFORMAT", cleanedUpOnIde);
  }

  // The tracking items of the bulb menu (hierarchies, calls, value origins) go by the kind of the
  // element declared at the caret: the solution's C# checker counts constructors as methods and
  // properties and fields as parameters, and the provider takes the checkers the solution has.
  [Fact]
  public void TheTrackingBulbItemsSortTheDeclaredElementsKinds()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    using var definition = JetBrains.Lifetimes.Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    Assert.NotNull(solution.GetComponent<JetBrains.Rider.Backend.Features.Inspections.RiderTrackingBulbItemProvider>());
    var checker = (JetBrains.Rider.Backend.Features.Inspections.IRiderTrackingBulbItemKindChecker)Assert.Single(
      solution.GetComponents(typeof(JetBrains.Rider.Backend.Features.Inspections.IRiderTrackingBulbItemKindChecker)));
    var kinds = typeof(JetBrains.MelbeTra.Psi.CLRDeclaredElementType);
    string Sort(string kind)
    {
      var type = (JetBrains.MelbeTra.Psi.DeclaredElementType)kinds.GetField(kind).GetValue(null);
      return (checker.IsType(type) ? "type" : "") + (checker.IsMethod(type) ? "method" : "") + (checker.IsParameter(type) ? "parameter" : "");
    }
    Assert.Equal(new[] { "type", "type", "method", "method", "parameter", "parameter" },
      new[] { Sort("STRUCT"), Sort("INTERFACE"), Sort("METHOD"), Sort("CONSTRUCTOR"), Sort("PROPERTY"), Sort("FIELD") });
  }

  // The disable-warning actions of an editor take the IDE's suppression data (the severity's id and
  // range, which the IDE's data constant brings through its data rule provider) or else the selected
  // nodes: without either they are not available; the popup action shows
  // the actions that the languages of the document's source files offer for that severity (the code
  // model's stand-in has no language that offers any).
  [Fact]
  public void TheDisableWarningPopupShowsTheActionsOfTheIdesSuppressionData()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Lib.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup><ItemGroup><Compile Include=\"A.cs\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "A.cs"), "class A { int x; }");
    using var definition = JetBrains.Lifetimes.Lifetime.Define();
    var (_, container, solution) = BackendTests.OpenInProcess(definition.Lifetime, folder);
    var file = System.Linq.Enumerable.Single(JetBrains.ProjectModel.ProjectItemsEx.GetAllProjectFiles(System.Linq.Enumerable.Single(solution.GetAllProjects()), f => f.Name == "A.cs"));
    var document = solution.GetComponent<JetBrains.DocumentManagers.DocumentManager>().GetOrCreateDocument(file);
    var editor = container.GetComponent<JetBrains.TextControl.TextControlsManagement.TextControlCreator>().CreateTextControl(definition.Lifetime, document);
    JetBrains.Application.DataContext.IDataContext Context(bool withSuppressionData)
    {
      var data = new Dictionary<string, object>
      {
        [JetBrains.ProjectModel.DataContext.ProjectModelDataConstants.SOLUTION.Name] = solution,
        [JetBrains.TextControl.DataContext.TextControlDataConstants.TEXT_CONTROL.Name] = editor
      };
      if (withSuppressionData)
        data[JetBrains.Rider.Backend.Features.Inspections.Suppression.DisableWarningDataConstants.DISABLE_INSPECTION_DATA.Name] =
          new JetBrains.Rider.Model.Inspections.RdIdeaInspectionBackendSuppressionDataConstant(new RdTextRange(10, 16), "unused", "UnusedMember.Local");
      return JetBrains.Application.DataContext.DataContexts.Instance.CreateWithDataRules(definition.Lifetime, data);
    }
    var fromIde = new JetBrains.Rider.Model.Inspections.RdIdeaInspectionBackendSuppressionDataConstant(new RdTextRange(10, 16), "unused", "UnusedMember.Local");
    var ideContext = container.GetComponent<JetBrains.RdBackend.Common.Features.Actions.RiderDataContextFactory>()
      .CreateDataContextFrom(definition.Lifetime, new List<RdDataConstant> { fromIde });
    Assert.Same(fromIde, ideContext.GetData(JetBrains.Rider.Backend.Features.Inspections.Suppression.DisableWarningDataConstants.DISABLE_INSPECTION_DATA));
    var popup = new JetBrains.Rider.Backend.Features.Inspections.Suppression.ShowDisableWarningOptionsPopup();
    Assert.False(popup.Update(Context(false), new JetBrains.Application.UI.Actions.ActionPresentation(), () => false));
    Assert.True(popup.Update(Context(true), new JetBrains.Application.UI.Actions.ActionPresentation(), () => false));
    popup.Execute(Context(true), () => { });
    Assert.Empty(solution.GetComponent<JetBrains.Application.UI.Controls.GotoByName.BulbMenuComponent>().ShownItems);
  }

  // The platform's generate action hands its workflow to the generate dialog: the backend shows the
  // IDE the offered elements (the chosen ones checked) and options, and generates, when the IDE
  // clicks OK, the checked elements in the order the IDE gave them, with the options it set.
  [Fact]
  public void TheGenerateDialogGeneratesWhatTheIdeChoseInItsOrder()
  {
    using var definition = JetBrains.Lifetimes.Lifetime.Define();
    var (_, _, solution) = BackendTests.OpenInProcess(definition.Lifetime, Directory.CreateTempSubdirectory("solution").FullName);
    var workflow = new GenerateWorkflow(solution);
    var dialog = JetBrains.RdBackend.Common.Features.ProjectModelExtensions.GetProtocolSolution(solution).GetGenerateViewProviderModel().GenerateWindow;
    GenerateWindowModel shown = null;
    JetBrains.Threading.JetDispatcher.CurrentDispatcher.BeginInvoke(() =>
    {
      shown = dialog.Value;
      shown.Elements[1].Enabled.Value = true;
      shown.Elements[1].MoveUp.Fire(JetBrains.Core.Unit.Instance);
      ((GenerateWindowBoolOptionModel)shown.Options[0]).Value.Value = true;
      shown.OkClicked.Fire(JetBrains.Core.Unit.Instance);
    });
    solution.GetComponent<JetBrains.Rider.Backend.Features.Generate.RiderGenerateViewProvider>().Execute(workflow, workflow, null);
    Assert.Equal(new[] { "Alpha", "Beta" }, System.Linq.Enumerable.Select(shown.Elements, e => e.Text));
    Assert.Equal(new[] { "Types" }, System.Linq.Enumerable.Select(shown.GroupingObjects, g => g.Text));
    Assert.Null(dialog.Value);
    Assert.Equal("Beta Alpha True", workflow.Generated);
  }

  // A generate action of the platform: two elements of one group, the first chosen, and one option.
  private sealed class GenerateWorkflow : Generators.IGeneratorWorkflow, Generators.IGeneratorContext, Generators.ViewProvider.IGenerateViewInfo
  {
    private sealed class Element : Generators.IGeneratorElement
    {
      public string Name;
      public object GetGroupingObject() => "Types";
      public override string ToString() => Name;
    }

    public GenerateWorkflow(JetBrains.ProjectModel.ISolution solution) { Solution = solution; }
    public string Generated { get; private set; }
    public Generators.IGeneratorContext Context => this;
    public JetBrains.ProjectModel.ISolution Solution { get; }
    public JetBrains.MelbeTra.Psi.PsiLanguageType PresentationLanguage => null;
    public IList<Generators.IGeneratorElement> ProvidedElements { get; } = new List<Generators.IGeneratorElement>();
    public List<Generators.IGeneratorElement> InputElements { get; } = new();
    public IList<Generators.IGeneratorOption> Options { get; } = new List<Generators.IGeneratorOption>();
    public string WindowTitle => "Generate";
    public string Description => null;
    public JetBrains.UI.Icons.IconId Icon => null;
    public Generators.GeneratorGroupingBehavior GroupingBehavior => Generators.GeneratorGroupingBehavior.ByCategory;
    public bool CheckIsEnabled() => true;
    public void PopulateInputItems()
    {
      ProvidedElements.Add(new Element { Name = "Alpha" });
      ProvidedElements.Add(new Element { Name = "Beta" });
      InputElements.Add(ProvidedElements[0]);
    }
    public void BuildOptions() => Options.Add(new Generators.GeneratorOptionBoolean("Virtual", false));
    public void Generate(string title, JetBrains.Application.Progress.IProgressIndicator progress) =>
      Generated = string.Join(" ", InputElements) + " " + Options[0].Value;
  }
}
