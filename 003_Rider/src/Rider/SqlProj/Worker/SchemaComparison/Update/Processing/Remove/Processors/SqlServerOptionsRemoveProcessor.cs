/*
 * Declines removal of server options. Each such element is logged as rejected with reason
 * NotSuitable and false is returned, so neither its primary nor its secondary sources are removed.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors.Interfaces;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Remove.Processors
{
    [UsedImplicitly]
    internal class SqlServerOptionsRemoveProcessor : RemoveProcessorBase, IRegisteredRemoveProcessor
    {
        /// <summary>
        /// processingState is not used; logging the rejection is the only effect.
        /// </summary>
        protected override bool DoProcess(
            ProjectUpdateContext context,
            ProcessingState processingState,
            IScriptSourcedModelElement targetElement)
        {
            context.LogElementRejected(targetElement, ElementRejectedReason.NotSuitable);
            return false;
        }

        /// <summary>
        /// Registered for the server options type alone.
        /// </summary>
        public IEnumerable<OptionalType> HandlesTypes { get; } = new[]
        {
            KnownTypes.Schema.SqlServerOptions
        };
    }
}
