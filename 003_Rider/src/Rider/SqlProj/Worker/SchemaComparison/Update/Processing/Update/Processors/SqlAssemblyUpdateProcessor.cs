/*
 * Routes updates of SQL assembly elements. A generated assembly becomes a project assembly
 * reference update through SqlAssemblyReferenceProcessor. Any other assembly gets the default
 * handling of UpdatesProcessorBase. The HandlesTypes list is read by UpdatesProcessorProvider,
 * which maps this processor to the SqlAssembly type when that type is available.
 */
using Microsoft.Data.Tools.Schema.SchemaModel;
using JetBrains.Annotations;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils.Assemblies;
using Rider.SqlProj.Worker.Types;
using System.Collections.Generic;
using static Rider.SqlProj.Worker.Types.KnownTypes.Schema;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors
{
  [UsedImplicitly]
  internal class SqlAssemblyUpdateProcessor : UpdatesProcessorBase, IRegisteredUpdatesProcessor, IUpdatesProcessor
  {
    private readonly SqlAssemblyReferenceProcessor myAssemblyReferenceProcessor;

    public IEnumerable<OptionalType> HandlesTypes { get; } = new OptionalType[1]
    {
      SqlAssembly
    };

    public SqlAssemblyUpdateProcessor(SqlAssemblyReferenceProcessor assemblyReferenceProcessor)
    {
      myAssemblyReferenceProcessor = assemblyReferenceProcessor;
    }

    protected override bool DoProcess(ProjectUpdateContext context, ProcessingState processingState, IModelElement source,
      ModelComparisonChangeDefinition changeDefinition)
    {
      // Generated assemblies skip the base handling. They go through the update path, which keeps
      // the built DLL path as it is rather than making it unique.
      if (source.IsGenerated())
      {
        return myAssemblyReferenceProcessor.UpdateAssemblyReference(context, processingState, source);
      }

      return base.DoProcess(context, processingState, source, changeDefinition);
    }
  }
}
