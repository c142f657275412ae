/*
 * Converts the assembly reference requests gathered during processing into model form and stores
 * them as the reference changes of the results.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Diagnostics;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.SchemaComparison.Translators;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Applying.References
{
    [UsedImplicitly]
    internal class ChangesToReferencesApplier : IChangesApplier
    {
        public void ApplyChanges(ProjectUpdateContext context, ProcessingState processingState, ApplyResults applyResults)
        {
            var addOrUpdateReferences = processingState.AddOrUpdateAssembliesReferences.Select(x => x.ToRd()).ToList();
            var removeReferences = processingState.RemoveAssembliesReferences.Select(x => x.ToRd()).ToList();

            // Additions and updates share one list, and removals form the other list.
            applyResults.ReferencesChanges = new RdSqlProjectReferencesChanges(addOrUpdateReferences, removeReferences);
        }
    }
}
