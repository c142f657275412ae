/*
 * Describes a run marker for a program run straight from one file. Like the basic marker, it fixes
 * its data at construction and defers validity and position to the stored document range.
 */
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.RunMarkers;

[StaticSeverityHighlighting(Severity.INFO, typeof(RunMarkerHighlighting.RunMarkers), OverlapResolve = OverlapResolveKind.NONE)]
public class FileBasedProgramRunMarkerHighlighting : IRunMarkerHighlighting
{
    private DocumentRange myRange;

    public FileBasedProgramRunMarkerHighlighting(IProject project, VirtualFileSystemPath filePath, string toolTip, string attributeId, DocumentRange range,
        TargetFrameworkId targetFrameworkId)
    {
        myRange = range;
        Project = project;
        AttributeId = attributeId;
        TargetFrameworkId = targetFrameworkId;
        // FullName keeps only the file name from the path, so a path ending in app.cs gives
        // app.cs; the whole path is kept in FilePath.
        FullName = filePath.Name;
        FilePath = filePath;
        ToolTip = toolTip;
    }

    public IProject Project { get; }
    public string AttributeId { get; }
    public TargetFrameworkId TargetFrameworkId { get; }
    public string FullName { get; }
    public VirtualFileSystemPath FilePath { get; }
    public string ToolTip { get; }
    public string ErrorStripeToolTip => null;

    /// <summary>
    /// Validity and range come only from the range passed to the constructor.
    /// </summary>
    public bool IsValid() => myRange.IsValid();
    public DocumentRange CalculateRange() => myRange;
}
