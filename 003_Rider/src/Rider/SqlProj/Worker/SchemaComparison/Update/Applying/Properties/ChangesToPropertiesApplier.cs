/*
 * Converts each gathered set-property request into its model form and stores the list as the
 * property changes of the results.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Diagnostics;
using Rider.SqlProj.Worker.SchemaComparison.Translators;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Applying.Properties
{
    [UsedImplicitly]
    internal class ChangesToPropertiesApplier : IChangesApplier
    {
        public void ApplyChanges(ProjectUpdateContext context, ProcessingState processingState, ApplyResults applyResults)
        {           
            applyResults.PropertiesChanges = processingState.SetPropertyRequests.Select(x => x.ToRd()).ToList();
        }
    }
}
