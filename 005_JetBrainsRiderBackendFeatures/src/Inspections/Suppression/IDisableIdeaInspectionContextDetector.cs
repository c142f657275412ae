/*
 * For a tree node and an IDEA inspection id, yields a document range and severity id, or null when
 * nothing is detected.
 */
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.Inspections.Suppression
{
    public interface IDisableIdeaInspectionContextDetector
    {
        (DocumentRange Range, string SeverityId)? TryDetect(ITreeNode node, string ideaInspectionId);
    }
}
