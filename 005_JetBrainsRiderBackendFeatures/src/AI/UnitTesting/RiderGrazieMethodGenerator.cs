/*
 * Produces AI-generated test file content. The prompt provider builds a prompt from the test
 * generation context, and the solution's AI chat model turns that prompt into the new file text,
 * which the base class uses to replace the file's content. Availability follows the chat model's
 * readiness flag.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.AI;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.AI.UnitTesting
{
  [SolutionComponent]
  public class RiderGrazieMethodGenerator : FileContentReplacingTestMethodGenerator
  {
    [NotNull] private readonly ITestGenerationPromptProvider myPromptProvider;
    [NotNull] private readonly AIChatModel myChatModel;

    public RiderGrazieMethodGenerator([NotNull] Lifetime lifetime,
                                      [NotNull] SolutionModel solutionModel,
                                      [NotNull] ITestGenerationPromptProvider promptProvider,
                                      [NotNull] IShellLocks locks,
                                      [NotNull] IPsiServices psiServices)
      : base("Generate test content with AI", "JetBrains AI", lifetime, locks, psiServices)
    {
      // The chat model is taken once, at construction, from the solution that is current at that
      // moment.
      myChatModel = solutionModel.GetCurrentSolution().GetAIChatModel();
      myPromptProvider = promptProvider;
    }

    public override bool IsAvailable() => myChatModel.IsReady.Value;

    protected override Task<string> GetNewFileContent(ITestGenerationContext ctx)
    {
      var generateTestsParameters = new GenerateTestsParameters(myPromptProvider.GetPrompt(ctx).Item1);
      // Starts the rd call under the lifetime held by the base class and converts it to a Task
      // that carries the generated content.
      return myChatModel.GenerateTests.Start(myLifetime, generateTestsParameters).AsTask();
    }
  }
}
