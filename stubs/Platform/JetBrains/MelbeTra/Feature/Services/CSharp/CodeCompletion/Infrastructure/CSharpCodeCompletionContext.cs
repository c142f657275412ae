// Stand-in for the vendor platform's CSharpCodeCompletionContext: the C# view of a completion session,
// with the data its providers share.
using JetBrains.MelbeTra.Feature.Services.CodeCompletion;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.CodeCompletion.Infrastructure
{
  public class CSharpCodeCompletionContext : UserDataHolder, ISpecificCodeCompletionContext
  {
    public CSharpCodeCompletionContext(CodeCompletionContext basicContext) => BasicContext = basicContext;

    public CodeCompletionContext BasicContext { get; }
  }
}
