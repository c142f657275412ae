using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace Mono.Debugging.Client
{
  /// <summary>
  /// Tells where the expressions of a source file's span are (the calls a line makes); the host,
  /// which has the file's syntax, hands it in.
  /// </summary>
  public interface IExpressionRangeProvider
  {
    /// <summary>The calls the span of the file makes, in the order they run; null when the host cannot tell.</summary>
    [NotNull, ItemCanBeNull]
    Task<IReadOnlyList<ExpressionCallSite>> GetExpressionListForRangeAsync([NotNull] string filePath, int startLine, int startColumn, int endLine, int endColumn);
  }
}
