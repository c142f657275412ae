// Stand-in for the vendor platform's ITestGenerationPromptProvider: the AI assistant's prompt for the
// tests of a test generation, with the tokens it takes.
namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.AI
{
  public interface ITestGenerationPromptProvider
  {
    (string Prompt, int Tokens) GetPrompt(ITestGenerationContext ctx);
  }
}
