// Stand-in for the vendor platform's metadata reader: the IL body of a method.
using System.Collections.Generic;

namespace JetBrains.Metadata.Reader.API
{
  public interface IMethodBody
  {
    /// <summary>The body's exception-handling clauses, inner ones first.</summary>
    IReadOnlyList<IMethodBodyExceptionHandler> ExceptionHandlers { get; }
  }
}
