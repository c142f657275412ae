/*
 * Removes SQL assembly elements in one of two ways. Those that IsGenerated reports true for are
 * handed to the assembly reference processor, whose result decides success. All others have their
 * primary source text, comments included, removed from the script file.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors.Interfaces;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils.Assemblies;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors
{
    [UsedImplicitly]
    internal class SqlAssemblyRemoveProcessor : RemoveProcessorBase, IRegisteredRemoveProcessor
    {
        /// <summary>
        /// Helper that handles the assembly reference side of generated assemblies.
        /// </summary>
        private readonly SqlAssemblyReferenceProcessor myAssemblyReferenceProcessor;

        public IEnumerable<OptionalType> HandlesTypes { get; } = new[]
        {
            KnownTypes.Schema.SqlAssembly
        };

        public SqlAssemblyRemoveProcessor(SqlAssemblyReferenceProcessor assemblyReferenceProcessor)
        {
            myAssemblyReferenceProcessor = assemblyReferenceProcessor;
        }

        protected override bool DoProcess(
            ProjectUpdateContext context,
            ProcessingState processingState,
            IScriptSourcedModelElement targetElement)
        {
            // A false return from DropAssemblyReference makes the base skip removing secondary
            // sources.
            if (targetElement.IsGenerated())
            {
                return myAssemblyReferenceProcessor.DropAssemblyReference(context, processingState, targetElement);
            }

            // Non-generated assemblies always succeed, so the base then also removes their
            // secondary sources.
            var updateOperation = processingState.RemoveTextInFile(targetElement.PrimarySourceWithComments());
            context.LogProjectChange(targetElement, updateOperation);
            return true;
        }
    }
}
