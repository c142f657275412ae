// Stand-in for the vendor platform's CodeFragmentsResult: the code fragments of code elements.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols
{
  public sealed record CodeFragmentsResult(IReadOnlyList<object> CodeFragments);
}
