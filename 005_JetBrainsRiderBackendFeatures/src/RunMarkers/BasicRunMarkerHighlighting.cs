/*
 * Carries one run marker's data as an info-level highlighting. The constructor stores the project,
 * name, tooltip, attribute id, target framework and document range, and only the range later
 * decides validity and position.
 */
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.RunMarkers;

[StaticSeverityHighlighting(Severity.INFO, typeof(RunMarkerHighlighting.RunMarkers), OverlapResolve = OverlapResolveKind.NONE)]
public class BasicRunMarkerHighlighting : IRunMarkerHighlighting
{
    /// <summary>
    /// Captured once at construction; it is never reassigned.
    /// </summary>
    private DocumentRange myRange;

    public BasicRunMarkerHighlighting([NotNull] IProject project, string fullName, string toolTip, [NotNull] string attributeId, DocumentRange range,
        TargetFrameworkId targetFrameworkId)
    {
        myRange = range;
        Project = project;
        AttributeId = attributeId;
        TargetFrameworkId = targetFrameworkId;
        FullName = fullName;
        ToolTip = toolTip;
    }

    public IProject Project { get; }
    public string AttributeId { get; }
    public TargetFrameworkId TargetFrameworkId { get; }
    public string FullName { get; }
    public string ToolTip { get; }
    /// <summary>
    /// No error-stripe tooltip is supplied.
    /// </summary>
    public string ErrorStripeToolTip => null;

    /// <summary>
    /// Validity follows the stored range, so the marker becomes invalid whenever that range does.
    /// </summary>
    public bool IsValid() => myRange.IsValid();
    public DocumentRange CalculateRange() => myRange;
}
