// Stand-in for the vendor platform's ICSharpNullCheckingPatternViewModel: a pattern of a C# null
// check on the null checking page, by name, at its priority.
using JetBrains.DataFlow;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.NullChecking
{
  public interface ICSharpNullCheckingPatternViewModel
  {
    string Name { get; }
    IProperty<int> Priority { get; }
  }
}
