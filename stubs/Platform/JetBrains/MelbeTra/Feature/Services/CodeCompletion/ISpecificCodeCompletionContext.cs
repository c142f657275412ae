// Stand-in for the vendor platform's ISpecificCodeCompletionContext: a language's view of a completion session.
namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion
{
  public interface ISpecificCodeCompletionContext
  {
    CodeCompletionContext BasicContext { get; }
  }
}
