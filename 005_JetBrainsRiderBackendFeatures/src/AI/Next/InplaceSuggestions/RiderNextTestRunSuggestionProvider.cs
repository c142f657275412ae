/*
 * Forwards a test-run suggestion request to the AI next model and, when the reply names at least
 * one test, adds a next step that runs those tests. The step runs the tests that are both under
 * the returned test classes and named in the reply. They run in a new session through the stored
 * host provider.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.TestRun;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.Rider.Model;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.Rider.Backend.Features.AI.Next.InplaceSuggestions;

[SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
public class RiderNextTestRunSuggestionProvider : RiderNextAISuggestionProviderBase, ITestRunSuggestionProvider
{
  private RunHostProvider myHostProvider;

  public RiderNextTestRunSuggestionProvider([NotNull] ISolution mySolution, [NotNull] RunHostProvider hostProvider):
    base(mySolution)
  {
    myHostProvider = hostProvider;
  }

  public void SuggestTestRun(JetBrains.Lifetimes.Lifetime lifetime, SuggestTestRunRequestData requestData)
  {
    var request = new SuggestTestRunRequest(requestData.AvailableTests, requestData.TestClassIds, requestData.TestSources, requestData.TypeName, requestData.TypeBeforeChange, requestData.TypeAfterChange, requestData.ContextBefore, requestData.ContextAfter);
    // AdviseOnce reacts only to the first result delivered within the lifetime.
    AINextModel.SuggestTestRun.Start(lifetime, request).Result.AdviseOnce(lifetime, result =>
    {
      // A reply that names no tests adds no step.
      if (result.Result.TestNames.Count > 0)
      {

        AddNextStep(lifetime, $"Run tests for: {request.TypeName}",
          () =>
          {
            // The class elements are looked up only when the step is invoked, each id cast to a
            // typed int. A test with a matching name outside the returned classes is not run,
            // because both criteria must hold.
            var testsFilter = new TestAncestorCriterion((result.Result.TestClassIds).Select(x => UT.Facade.ElementRepository.GetBy((Int32<IUnitTestElement>)x)).ToList()).And(new FuncCriterion(test => result.Result.TestNames.Contains(test.Name)));
            UT.Facade.Run(testsFilter).Using(myHostProvider).In.NewSession();
          });
      }
    });
  }
}
