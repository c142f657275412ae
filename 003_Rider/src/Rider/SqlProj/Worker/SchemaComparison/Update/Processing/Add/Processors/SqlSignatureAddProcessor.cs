/*
 * Adds signatures by writing them into Signatures.sql without consulting any owner. If that fails,
 * it falls back to the general self-processing.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors.Interfaces;
using Rider.SqlProj.Worker.Types;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Processors
{
    [UsedImplicitly]
    internal class SqlSignatureAddProcessor : GeneralAddProcessor, IRegisteredAddProcessor
    {
        public IEnumerable<OptionalType> HandlesTypes { get; } = new[] { KnownTypes.Schema.SqlSignature };

        protected override bool DoProcessSelf(ProjectUpdateContext context, ProcessingState processingState, IModelElement element)
        {
            var result = AddToFile(context, processingState, element, "Signatures.sql");

            // A false result from AddToFile is the only case that reaches base; on success the
            // base self-processing is skipped entirely.
            if (!result)
            {
                return base.DoProcessSelf(context, processingState, element);
            }

            return result;
        }
    }
}
