/*
 * A Roslyn warning highlighting tagged "ENC" whose display attribute id is supplied by the caller
 * through ICustomAttributeIdHighlighting instead of being derived from severity.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Roslyn.Host.Integration.Analyzers.Daemon;
using JetBrains.Roslyn.Host.Integration.Analyzers.Highlightings;
using JetBrains.Roslyn.Host.Models;

namespace JetBrains.Rider.Roslyn.Host.Daemon
{
  /// <summary>
  /// Severity is fixed at WARNING, and OverlapResolve NONE keeps overlapping highlightings from
  /// being resolved against each other.
  /// </summary>
  [StaticSeverityHighlighting(Severity.WARNING, typeof(RoslynStaticSeverityGroups.RoslynAnalyzers), OverlapResolve = OverlapResolveKind.NONE)]
  [ZoneMarker(typeof(PsiFeaturesImplZone), typeof(IDocumentModelZone))]
  public class RoslynHighlightingEnc : RoslynHighlightingBase, ICustomAttributeIdHighlighting
  {
    private string myAttributeId;
    
    /// <summary>
    /// Parameter order differs from the base call, where filePath moves ahead of range, so check
    /// positions when adding or reordering parameters.
    /// </summary>
    public RoslynHighlightingEnc(IProject project, RdProjectId projectId, RdDiagnosticHighlighterKey key, string toolTip, DocumentRange range, string configurableSeverityId, string filePath,
      string title, string attributeId) : base(project, projectId, key, toolTip, filePath, range, configurableSeverityId, Severity.WARNING, "ENC", title)
    {
      myAttributeId = attributeId;
    }

    /// <summary>
    /// Returns the caller's id unchanged; nothing here validates it.
    /// </summary>
    public string AttributeId => myAttributeId;
  }
}
