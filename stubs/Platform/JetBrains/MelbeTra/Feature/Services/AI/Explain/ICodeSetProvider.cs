// Stand-in for the vendor platform's ICodeSetProvider: the code of ranges of the solution that the AI
// assistant is given.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.AI.Explain
{
  public interface ICodeSetProvider
  {
    /// <summary>The code of each range, with what the options add to it, while it fits the options' tokens.</summary>
    IList<CodeSet> GetCode(IEnumerable<CodeRange> ranges, CodeProviderOptions options);
  }
}
