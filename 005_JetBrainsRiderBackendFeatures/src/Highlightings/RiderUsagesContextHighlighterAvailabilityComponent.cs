/*
 * Decides per source file whether usage-context highlighting is available: never when the
 * solution's HighlightUsages setting is off, otherwise only when the cached document length
 * matches the document's current text length.
 */
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Daemon.CSharp.ContextHighlighters;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Documents;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.Highlightings
{
    [ShellComponent]
    public class RiderUsagesContextHighlighterAvailabilityComponent : UsagesContextHighlighterAvailabilityComponent
    {
        public override bool IsAvailable(IPsiSourceFile psiSourceFile)
        {
            var solution = psiSourceFile.GetSolution();
            if (!solution.GetSettingsStore().GetValue(HighlightingSettingsAccessor.HighlightUsages))
                return false;
            
            var documentInfoCache = solution.GetComponent<IDocumentInfoCache>();
            // Equality must be exact; for example, a cached length of 120 against a current length
            // of 125 returns false until the two agree.
            return documentInfoCache.GetDocumentLength(psiSourceFile) == psiSourceFile.Document.GetTextLength();
        }
    }
}
