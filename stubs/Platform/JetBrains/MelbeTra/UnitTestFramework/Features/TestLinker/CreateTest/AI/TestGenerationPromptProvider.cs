// Stand-in for the vendor platform's test generation prompt provider: asks for the unit tests of the
// code of the source file under test, counting the prompt's tokens.
using JetBrains.MelbeTra.Feature.Services.AI;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.AI
{
  [SolutionComponent]
  public class TestGenerationPromptProvider : ITestGenerationPromptProvider
  {
    public (string Prompt, int Tokens) GetPrompt(ITestGenerationContext ctx)
    {
      var prompt = "Write the unit tests of the code of " + ctx.SourceFile.GetLocation().Name + ":\n" + ctx.SourceFile.Document.GetText();
      return (prompt, new GPTChatTokenCounter(TokenProfile.Default).Count(prompt));
    }
  }
}
