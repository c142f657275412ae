/*
 * Runs two backend tests in which the test plays the IDE. Each test opens a socket server, a
 * protocol and a SolutionModel on its own scheduler thread, opens the solution in process against
 * that server's port, and waits for the backend's solution to appear in the model. The first test
 * installs IDE-side handlers for the assistant's calls, turns insights on, and drives the test-run
 * suggestion provider. The second calls the regex verification endpoint twice, then builds a regex
 * example model from a highlighter of the same pattern.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.TestRun;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.AI.Next.InplaceSuggestions;
using JetBrains.Rider.Backend.Features.AI.Next.RegexExample;
using JetBrains.DocumentModel;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;
using JetBrains.Rider.Model;
using Xunit;

public class AINextTests
{
  // With the IDE's insights on (the inplace suggestions' manager follows the documents), an edit of a
  // type asks the IDE's assistant which tests to run; it picks one, and the backend offers the IDE a
  // next step to run the tests of that type.
  [Fact]
  public void OffersToRunTheTestsThatTheAssistantPicksForAnEditedType()
  {
    // Set before the backend opens and cleared in the finally below even when an assertion fails,
    // since environment variables are shared by the whole test process.
    Environment.SetEnvironmentVariable("AIAssistantPlugin", "1");
    try
    {
      using var definition = Lifetime.Define();
      var lifetime = definition.Lifetime;
      var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
      // No port is given here; the port the server ends up on is read from wire.Port and handed to
      // the backend below, so that the backend connects to this wire as its IDE.
      var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
      var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
      var solutionModel = new SolutionModel(lifetime, protocol);
      Solution ideSolution = null;
      // The View callback runs on the scheduler thread when the backend adds its solution, while
      // the test thread polls ideSolution below.
      solutionModel.Solutions.View(lifetime, (_, _, solution) => ideSolution = solution);
      var (_, _, solution) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
      // Waits while no solution has come, for at most 30 seconds; the handlers below need that
      // solution's AI-next model.
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => ideSolution == null, TimeSpan.FromSeconds(30));
      var manager = solution.GetComponent<RiderNextInplaceAISuggestionsManager>();

      SuggestTestRunRequest asked = null;
      string offered = null;
      // Queued on the scheduler because the IDE side's entities belong to that protocol thread;
      // asked and offered are written there and read by the test thread only after the waits.
      scheduler.Queue(() =>
      {
        var next = ideSolution.GetAINextModel();
        next.SuggestTestRun.SetSync(request =>
        {
          asked = request;
          // Of the two test names sent below, the assistant keeps only AddsTwoNumbers, with the 7
          // that the request also carries.
          return new SuggestTestRunResponse(new List<string> { "AddsTwoNumbers" }, new List<int> { 7 });
        });
        next.AddNextStepToAskAI.SetSync(hint =>
        {
          offered = hint;
          return new AINextStep();
        });
        // Turned on last, after both handlers are set in the same queued action, so nothing the
        // backend does in response reaches an endpoint that has no handler yet.
        next.InsightsEnabled.Value = true;
      });
      // Waits while the manager is not yet subscribed; if the 30 seconds run out, the assertion
      // after it reports that case.
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !manager.IsSubscribedToDocumentChanges, TimeSpan.FromSeconds(30));
      Assert.True(manager.IsSubscribedToDocumentChanges, "the IDE's insights did not reach the manager");

      var provider = solution.GetComponent<RiderNextTestRunSuggestionProvider>();
      Assert.True(provider.IsAvailable());
      // Asks about the type Calculator, whose text gains an Add method; the next step is offered
      // asynchronously, hence the wait on offered.
      provider.SuggestTestRun(lifetime, new SuggestTestRunRequestData(new List<string> { "AddsTwoNumbers", "SubtractsTwoNumbers" }, new List<int> { 7 },
        new List<string> { "[Fact] void AddsTwoNumbers() {}" }, "Calculator", "class Calculator {}", "class Calculator { int Add(int a, int b) => a + b; }", "", ""));
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => offered == null, TimeSpan.FromSeconds(30));
      Assert.Equal("Calculator", asked.TypeName);
      // The hint is built from the type the assistant was asked about, so Calculator gives "Run
      // tests for: Calculator".
      Assert.Equal("Run tests for: Calculator", offered);
    }
    finally { Environment.SetEnvironmentVariable("AIAssistantPlugin", null); }
  }

  // The IDE matches a value against a regular expression of the code: the backend answers whether it
  // matched, with the named groups that took part in the match (numbered ones left out), and the
  // highlighter of that pattern with those options then shows the matched value as an example.
  [Fact]
  public void VerifiesARegularExpressionMatchAndShowsItAsAnExampleOfThePattern()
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
      // Against "2024-05", year takes "2024", the unnamed second group takes "05", and suffix
      // takes no part because no x follows; so year is the only group expected back.
      const string pattern = @"(?<year>\d{4})-(\d{2})(?<suffix>x)?";
      // IgnoreCase is 1 and Multiline is 2 in RegexOptions, so the requests below carry the int 3.
      const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Multiline;
      var verify = (IRdCall<RegexVerificationRequest, RegexVerificationResult>)ideSolution.GetAINextModel().VerifyRegexMatch;
      // The backend answers on its dispatcher, which this thread runs.
      RegexVerificationResult Verify(RegexVerificationRequest request)
      {
        // Start returns without waiting; Result stays null until the backend's answer arrives.
        var task = verify.Start(lifetime, request);
        JetBrains.Threading.JetDispatcher.RunOrSleep(() => task.Result.Value == null, TimeSpan.FromSeconds(30));
        return task.Result.Value.Unwrap();
      }
      var matched = Verify(new RegexVerificationRequest(pattern, (int)options, "2024-05"));
      // A pattern that cannot match the value, to check that Success comes back false.
      var missed = Verify(new RegexVerificationRequest("^a$", (int)RegexOptions.None, "b"));
      Assert.True(matched.Success);
      // RegexMatchGroup compares by value, so this checks the name and the captured text, and that
      // neither group 2 nor suffix was sent.
      Assert.Equal(new List<RegexMatchGroup> { new("year", "2024") }, matched.Groups);
      Assert.False(missed.Success);

      var range = new TextRange(0, pattern.Length);
      // A markup with no document; the highlighter carries only a range over the whole pattern and
      // the highlighting with the pattern and the options as an int.
      var highlighter = new DocumentMarkup(null).AddHighlighter(range, RegexpExampleHighlighting.ID, 0,
        new RegexpExampleHighlighting(DocumentRange.InvalidRange, pattern, (int)options));
      // The single example expected is "2024-05", the value verified above against this same
      // pattern and these options; the options come back as their flag names joined by " | ".
      var model = (RegexExampleHighlighterModel)solution.GetComponent<NextRegexExampleModelCreator>().CreateModel(1, new RdDocumentVersion(1), highlighter, 0);
      Assert.Equal("IgnoreCase | Multiline", model.OptionsText);
      Assert.Equal("2024-05", Assert.Single(model.Examples).Value);
    }
    finally { Environment.SetEnvironmentVariable("AIAssistantPlugin", null); }
  }
}
