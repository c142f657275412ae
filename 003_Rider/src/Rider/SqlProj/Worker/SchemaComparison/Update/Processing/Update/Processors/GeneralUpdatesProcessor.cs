/*
 * A concrete processor that adds nothing to UpdatesProcessorBase; UpdatesProcessorProvider falls
 * back to it.
 */
namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors
{
  internal sealed class GeneralUpdatesProcessor : UpdatesProcessorBase
  {
  }
}
