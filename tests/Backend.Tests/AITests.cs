using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Refactorings.NameSuggestions;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Text;
using JetBrains.Rider.Backend.Features.AI.Suggestions;
using JetBrains.Rider.Model;
using Xunit;

public class AITests
{
  // The names of an extracted method come from the IDE's AI assistant, an outside server that is
  // not here: while the assistant has not reported ready, the backend offers no names; once it has,
  // the backend's request with the extracted code reaches the IDE, whose assistant refuses it, and
  // the refusal ends the backend's request. The assistant's own question, the code around an element
  // of a document, gets no context for a document that the backend does not hold. The IDE starts the backend with its assistant's
  // variable, which turns the backend's AI zone on.
  [Fact]
  public void AsksTheIdesAssistantForTheNamesOfAnExtractedMethod()
  {
    Environment.SetEnvironmentVariable("AIAssistantPlugin", "1");
    try { AskForNames(); }
    finally { Environment.SetEnvironmentVariable("AIAssistantPlugin", null); }
  }

  private static void AskForNames()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var solutionModel = new SolutionModel(lifetime, protocol);
    Solution ideSolution = null;
    solutionModel.Solutions.View(lifetime, (_, _, solution) => ideSolution = solution);
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => ideSolution == null, TimeSpan.FromSeconds(30));
    var provider = solution.GetComponent<AIExtractMethodNameSuggestionsProvider>();
    Assert.False(provider.IsAvailable());

    string asked = null;
    scheduler.Queue(() =>
    {
      var chat = ideSolution.GetAIChatModel();
      chat.GetNameSuggestions.SetSync(parameters =>
      {
        asked = parameters.Request;
        throw new InvalidOperationException("The AI assistant is not available");
      });
      chat.IsReady.Value = true;
      chat.IsNameSuggestionsEnabled.Value = true;
    });
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !provider.IsAvailable(), TimeSpan.FromSeconds(30));
    Assert.True(provider.IsAvailable(), "the assistant's readiness did not reach the backend");
    var names = provider.GetSuggestionsAsync(lifetime, new ExtractMethodNameSuggestionContext("return a + b;"));
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !names.IsCompleted, TimeSpan.FromSeconds(30));
    var refused = Assert.ThrowsAny<Exception>(() => names.Result);
    Assert.Contains("return a + b;", asked);
    Assert.Contains("The AI assistant is not available", refused.ToString());

    var context = ProjectTemplatesTests.Call(scheduler, ideSolution.GetAISuggestionsModel().CollectNameSuggestionContext,
      new NameSuggestionParameters(new RdFileDocumentId("/nowhere/A.cs"), 0, "A", 100, null));
    Assert.Null(context);
  }

  // The IDE's assistant documents the declaration nearest the caret: it asks the backend for it
  // and its code. The backend's code model parses no C# here, so an open C# document holds no
  // declaration to document: the answer is the code's "nothing found", an invalid range with no
  // text, and no declaration of a selection.
  [Fact]
  public void FindsNoDeclarationToDocumentWhereTheCodeModelHasNone()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var file = Path.Combine(folder, "A.cs");
    File.WriteAllText(file, "class A { void M() {} }");
    Environment.SetEnvironmentVariable("AIAssistantPlugin", "1");
    try
    {
      var (nearest, inRange) = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
      {
        var documentId = new RdFileDocumentId(file);
        var document = new RdDocumentModel(CreationSide.Frontend, new List<DocumentExtension>(), false);
        scheduler.Queue(() =>
        {
          solution.DocumentsOperationModel.Documents.Add(documentId, document);
          document.Text.Reset("class A { void M() {} }");
        });
        SpinWait.SpinUntil(() => document.IsBound, TimeSpan.FromSeconds(10));
        var chat = solution.GetAIChatModel();
        return (((IRdCall<FindTargetArgs, TargetEntry>)chat.FindNearestTarget).Sync(new FindTargetArgs(documentId, 15)),
          ((IRdCall<FindTargetsInRangeArgs, List<TargetEntry>>)chat.FindTargetsInRange).Sync(new FindTargetsInRangeArgs(documentId, new RdTextRange(0, 23))));
      });
      Assert.Equal(new RdTextRange(-1, -1), nearest.TargetRange);
      Assert.Equal("", nearest.TargetText);
      Assert.Empty(inRange);
    }
    finally { Environment.SetEnvironmentVariable("AIAssistantPlugin", null); }
  }
  // The IDE's inline prompt detector asks whether a range of an open C# document holds syntax errors
  // or unresolved references. The backend's code model parses no C# here, so the range of its text
  // holds no node with either.
  [Fact]
  public void TheInlinePromptDetectorFindsNoUnresolvedSymbolWhereTheCodeModelHasNone()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var file = Path.Combine(folder, "A.cs");
    File.WriteAllText(file, "class A { B b; }");
    Environment.SetEnvironmentVariable("AIAssistantPlugin", "1");
    try
    {
      var unresolved = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
      {
        var documentId = new RdFileDocumentId(file);
        var document = new RdDocumentModel(CreationSide.Frontend, new List<DocumentExtension>(), false);
        scheduler.Queue(() =>
        {
          solution.DocumentsOperationModel.Documents.Add(documentId, document);
          document.Text.Reset("class A { B b; }");
        });
        SpinWait.SpinUntil(() => document.IsBound, TimeSpan.FromSeconds(10));
        return ((IRdCall<IsUnresolvedSymbolArgs, bool>)solution.GetAIInlinePromptDetectorModel().IsUnresolvedSymbol)
          .Sync(new IsUnresolvedSymbolArgs(documentId, new RdDocumentVersion(document.Text.Version), new RdTextRange(10, 11)));
      });
      Assert.False(unresolved);
    }
    finally { Environment.SetEnvironmentVariable("AIAssistantPlugin", null); }
  }

  // The IDE's assistant converted code that the user pasted and has the backend put it after the
  // original, which the backend comments out in the editor last focused: with no editor focused, an
  // open file of the solution gets no converted code.
  [Fact]
  public void PutsNoConvertedCodeWithoutAFocusedEditor()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var file = Path.Combine(folder, "A.cs");
    File.WriteAllText(file, "class A { }");
    Environment.SetEnvironmentVariable("AIAssistantPlugin", "1");
    try
    {
      var result = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
      {
        var documentId = new RdFileDocumentId(file);
        var document = new RdDocumentModel(CreationSide.Frontend, new List<DocumentExtension>(), false);
        scheduler.Queue(() =>
        {
          solution.DocumentsOperationModel.Documents.Add(documentId, document);
          document.Text.Reset("class A { }");
        });
        SpinWait.SpinUntil(() => document.IsBound, TimeSpan.FromSeconds(10));
        return ((IRdCall<ApplyConvertedCodeParameters, ConvertedCodeResult>)solution.GetAIConverterModel().ApplyConvertedCode)
          .Sync(new ApplyConvertedCodeParameters(documentId, new RdTextRange(0, 11), "class B { }"), new RpcTimeouts(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60)));
      });
      Assert.Equal("Text control can't be retrieved", Assert.IsType<ConvertedCodeError>(result).Message);
    }
    finally { Environment.SetEnvironmentVariable("AIAssistantPlugin", null); }
  }

  // The IDE's assistant completes code at the caret of an editor: it asks the backend for the prompt,
  // the caret's member with a placeholder, and to check the code that it got. Where the IDE's data
  // context names no editor, there is no caret: no prompt, and the check fails.
  [Fact]
  public void GivesNoCompletionPromptWithoutAnEditor()
  {
    Environment.SetEnvironmentVariable("AIAssistantPlugin", "1");
    try
    {
      var (prompt, check) = BackendTests.WithOpenSolution(Directory.CreateTempSubdirectory("solution").FullName, (solution, _) =>
      {
        var completion = solution.GetAICompletionModel();
        return (((IRdCall<CompletionRequestArgs, CompletionRequestParameters>)completion.GetCompletionRequestParameters).Sync(new CompletionRequestArgs(new RdDataContext(null), true)),
          ((IRdCall<CheckAndFormatCodeArgs, CheckAndFormatCodeResponse>)completion.CheckAndFormatCode).Sync(new CheckAndFormatCodeArgs(new RdDataContext(null), "return 1;")));
      });
      Assert.Null(prompt);
      Assert.Equal(ResponseCode.CheckFailed, check.ResponseCode);
      Assert.Equal("", check.Code);
    }
    finally { Environment.SetEnvironmentVariable("AIAssistantPlugin", null); }
  }

  // The IDE's assistant explains a debugged program's trace: it asks the backend for the code of the
  // trace's lines. A trace whose first line lies in no file of the solution's projects has no code to give.
  [Fact]
  public void GivesNoTraceCodeOutsideTheSolution()
  {
    Environment.SetEnvironmentVariable("AIAssistantPlugin", "1");
    try
    {
      var folder = Directory.CreateTempSubdirectory("solution").FullName;
      File.WriteAllText(Path.Combine(folder, "App.csproj"),
        "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
      var context = BackendTests.WithOpenSolution(folder, (solution, _) =>
        ((IRdCall<CollectTraceWatchCodeContextParameters, CodeDebugContextBase>)solution.GetAIDebugModel().CollectTraceWatchCodeContext).Sync(
          new CollectTraceWatchCodeContextParameters(new List<CodeTraceParameters> { new(Path.Combine(Path.GetTempPath(), "Elsewhere.cs"), 3) }, 1000)));
      Assert.Null(context);
    }
    finally { Environment.SetEnvironmentVariable("AIAssistantPlugin", null); }
  }

  // The IDE turns its assistant's insights on: the inplace suggestions' manager starts following the
  // documents' changes (its suggestion settings are on), and stops when the insights go off. The
  // comment-change provider asks the IDE's assistant with the edit; the assistant, an outside server,
  // refuses, and the refusal ends the provider's task.
  [Fact]
  public void TheInplaceSuggestionsFollowTheIdesInsightsAndAskItsAssistant()
  {
    Environment.SetEnvironmentVariable("AIAssistantPlugin", "1");
    try
    {
      using var definition = Lifetime.Define();
      var lifetime = definition.Lifetime;
      var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
      var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
      var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
      var solutionModel = new SolutionModel(lifetime, protocol);
      Solution ideSolution = null;
      solutionModel.Solutions.View(lifetime, (_, _, solution) => ideSolution = solution);
      var (_, _, solution) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => ideSolution == null, TimeSpan.FromSeconds(30));
      var manager = solution.GetComponent<JetBrains.Rider.Backend.Features.AI.Next.InplaceSuggestions.RiderNextInplaceAISuggestionsManager>();
      Assert.False(manager.IsSubscribedToDocumentChanges);

      CommentChangeSuggestionRequest asked = null;
      scheduler.Queue(() =>
      {
        var next = ideSolution.GetAINextModel();
        next.SuggestSemanticCommentChange.SetSync(request =>
        {
          asked = request;
          throw new InvalidOperationException("The AI assistant is not available");
        });
        next.InsightsEnabled.Value = true;
      });
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !manager.IsSubscribedToDocumentChanges, TimeSpan.FromSeconds(30));
      Assert.True(manager.IsSubscribedToDocumentChanges, "the IDE's insights did not reach the manager");

      var provider = solution.GetComponent<JetBrains.Rider.Backend.Features.AI.Next.InplaceSuggestions.RiderNextCommentChangeSuggestionProvider>();
      var suggestion = provider.GetSuggestionsAsync(lifetime, new JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.CommentChange.CommentChangeSuggestionContext(
        "int a = 1;", "int a = 2;", "// a is one", "", new Dictionary<string, JetBrains.DocumentModel.DocumentRange>()));
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !suggestion.IsCompleted, TimeSpan.FromSeconds(30));
      var refused = Assert.ThrowsAny<Exception>(() => suggestion.Result);
      Assert.Equal("int a = 2;", asked.TextNew);
      Assert.Contains("The AI assistant is not available", refused.ToString());

      scheduler.Queue(() => ideSolution.GetAINextModel().InsightsEnabled.Value = false);
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => manager.IsSubscribedToDocumentChanges, TimeSpan.FromSeconds(30));
      Assert.False(manager.IsSubscribedToDocumentChanges);
    }
    finally { Environment.SetEnvironmentVariable("AIAssistantPlugin", null); }
  }

  // The user turns the assistant's inline completion off in the IDE: the backend's inline prompt
  // setting follows the IDE's switch, application-wide.
  [Fact]
  public void TheInlinePromptSettingFollowsTheIdesSwitch()
  {
    Environment.SetEnvironmentVariable("AIAssistantPlugin", "1");
    try
    {
      using var definition = Lifetime.Define();
      var lifetime = definition.Lifetime;
      var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
      var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
      var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
      AIInlinePromptModel model = null;
      scheduler.Queue(() => model = new AIInlinePromptModel(lifetime, protocol));
      var (_, container, _) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
      var settings = container.GetComponent<JetBrains.Application.Settings.ISettingsStore>().BindToContextTransient(JetBrains.Application.Settings.ContextRange.ApplicationWide);
      System.Linq.Expressions.Expression<Func<JetBrains.Rider.Backend.Features.AI.Daemon.Settings.RiderInlinePromptSettings, bool>> enabled = key => key.Enabled;
      try
      {
        scheduler.Queue(() => model.IsInlineCompletionEnabled.Value = false);
        JetBrains.Threading.JetDispatcher.RunOrSleep(() => settings.GetValue(enabled), TimeSpan.FromSeconds(30));
        Assert.False(settings.GetValue(enabled));
      }
      finally
      {
        settings.SetValue(enabled, true);
      }
    }
    finally { Environment.SetEnvironmentVariable("AIAssistantPlugin", null); }
  }

  // The IDE's assistant chat asks the backend for the context of the open solution: the target
  // frameworks of its projects (with no editor, no current project), the solution and its projects as
  // text, and the code elements of a name, which the code model (it parses no C# here) does not hold.
  [Fact]
  public void AnswersTheChatsContextOfTheSolution()
  {
    Environment.SetEnvironmentVariable("AIAssistantPlugin", "1");
    try
    {
      var folder = Directory.CreateTempSubdirectory("solution").FullName;
      File.WriteAllText(Path.Combine(folder, "App.csproj"),
        "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
      var (frameworks, context, found) = BackendTests.WithOpenSolution(folder, (solution, _) =>
      {
        var chat = solution.GetAIChatModel();
        return (((IRdCall<JetBrains.Core.Unit, TargetFrameworksResult>)chat.TargetFrameworks).Sync(JetBrains.Core.Unit.Instance),
          ((IRdCall<JetBrains.Core.Unit, ChatContextResult>)chat.CalculateChatContext).Sync(JetBrains.Core.Unit.Instance),
          ((IRdCall<SearchParameters, List<RdSearchResult>>)chat.Search).Sync(new SearchParameters("App", RdAiSearchType.All)));
      });
      Assert.Empty(frameworks.ProjectTargetFrameworks);
      Assert.Equal(new[] { ".NETCoreApp,Version=v10.0" }, frameworks.SolutionTargetFrameworks);
      Assert.Contains("Project: App (.NETCoreApp,Version=v10.0)", context.Text);
      Assert.Empty(found);
    }
    finally { Environment.SetEnvironmentVariable("AIAssistantPlugin", null); }
  }
}
