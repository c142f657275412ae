/*
 * Pairs a problem already mapped to type T with the ErrorManager that produced it, so reporters
 * can add or remove it later.
 */
using Microsoft.Data.Tools.Schema;

namespace Rider.SqlProj.Worker.Problems
{
  internal class DataSchemaErrorInfo<T>
  {
    public DataSchemaErrorInfo(T rdProblem, ErrorManager errorManager)
    {
      RdProblem = rdProblem;
      ErrorManager = errorManager;
    }

    public T RdProblem { get; }
    public ErrorManager ErrorManager { get; }
  }
}
