/*
 * Converts the XML schema requests gathered during processing into model form and stores them as
 * the XML schema changes of the results.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Diagnostics;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.SchemaComparison.Translators;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Applying.XmlSchemas
{
    [UsedImplicitly]
    internal class ChangesToSchemasApplier : IChangesApplier
    {
        public void ApplyChanges(ProjectUpdateContext context, ProcessingState processingState, ApplyResults applyResults)
        {
            var addOrUpdateXmlSchemas = processingState.AddOrUpdateXmlSchemas.Select(x => x.ToRd()).ToList();
            var removeXmlSchemas = processingState.RemoveXmlSchemas.Select(x => x.ToRd()).ToList();

            // Added or updated schemas go in the first list, and removals go in the second.
            applyResults.XmlSchemasChanges = new RdSqlProjectXmlSchemasChanges(addOrUpdateXmlSchemas, removeXmlSchemas);
        }
    }
}
