using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.RunMarkers;

/// <summary>
/// Marker of a runnable method (an entry point, or a static method to run on its own) on its name:
/// it carries the method, its project and the target framework a run setup is built for.
/// </summary>
[StaticSeverityHighlighting(Severity.INFO, typeof(RunMarkers), OverlapResolve = OverlapResolveKind.NONE)]
public class RunMarkerHighlighting : IRunMarkerHighlighting
{
    private readonly DocumentRange myRange;

    public RunMarkerHighlighting(IMethod method, IMethodDeclaration declaration, string attributeId, DocumentRange range,
        TargetFrameworkId targetFrameworkId)
    {
        Method = method;
        Project = declaration.GetProject();
        AttributeId = attributeId;
        myRange = range;
        TargetFrameworkId = targetFrameworkId;
        FullName = DeclaredElementPresenter.Format(method.PresentationLanguage,
            DeclaredElementPresenter.QUALIFIED_NAME_PRESENTER, method).Text;
    }

    public IMethod Method { get; }
    public IProject Project { get; }
    public string AttributeId { get; }
    public TargetFrameworkId TargetFrameworkId { get; }
    public string FullName { get; }
    public string ToolTip => null;
    public string ErrorStripeToolTip => null;
    public bool IsValid() => myRange.IsValid() && Method.IsValid();
    public DocumentRange CalculateRange() => myRange;

    /// <summary>
    /// The hidden group of the run markers, which the IDE shows as gutter marks.
    /// </summary>
    [RegisterStaticHighlightingsGroup(typeof(Strings), nameof(Strings.RunMarkersHighlightingGroup_Text), true)]
    public class RunMarkers
    {
    }
}
