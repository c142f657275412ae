/*
 * Exposes an error manager and maps its schema errors to problem objects of type T, or null.
 */
using Microsoft.Data.Tools.Schema;

namespace Rider.SqlProj.Worker.Problems;

internal interface IErrorProvider<out T>
{
  ErrorManager? ErrorManager { get; }
  T? MapToRdProblem(DataSchemaError error);
}
