// Stand-in for the vendor platform's ICodeSetProvider: the code of ranges of the solution that the AI
// assistant is given (nothing calls its members here).
namespace JetBrains.MelbeTra.Feature.Services.AI.Explain
{
  public interface ICodeSetProvider
  {
  }
}
