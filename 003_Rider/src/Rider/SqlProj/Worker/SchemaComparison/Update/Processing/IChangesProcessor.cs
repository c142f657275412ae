/*
 * A processing step run over an update context and the shared processing state.
 */
namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing;

internal interface IChangesProcessor
{
  void Process(ProjectUpdateContext context, ProcessingState processingState);
}
