/*
 * Registers a processor for SQL assembly elements. Instead of scripting the element into a file,
 * it hands the element to the injected SqlAssemblyReferenceProcessor and returns that result.
 * Children still go through GeneralAddProcessor.DoProcessChild.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils.Assemblies;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors;

[UsedImplicitly]
internal class SqlAssemblyAddProcessor : GeneralAddProcessor, IRegisteredAddProcessor
{
    /// <summary>
    /// Supplied by the constructor and used on every self add.
    /// </summary>
    private readonly SqlAssemblyReferenceProcessor myAssemblyReferenceProcessor;


    public SqlAssemblyAddProcessor(SqlAssemblyReferenceProcessor assemblyReferenceProcessor)
    {
        myAssemblyReferenceProcessor = assemblyReferenceProcessor;
    }


    public IEnumerable<OptionalType> HandlesTypes { get; } =
    [
        KnownTypes.Schema.SqlAssembly
    ];


    /// <summary>
    /// The general per-element file is never used here; whatever AddAssemblyReference returns
    /// decides whether the assembly counts as handled.
    /// </summary>
    protected override bool DoProcessSelf(
        ProjectUpdateContext context,
        ProcessingState processingState,
        IModelElement element
    ) => myAssemblyReferenceProcessor.AddAssemblyReference(context, processingState, element);
}
