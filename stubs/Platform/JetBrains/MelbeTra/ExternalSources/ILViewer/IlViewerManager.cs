// Stand-in for the vendor platform's IlViewerManager: the IL viewer of the solution: the kind of
// code it shows and, while the IDE shows it, its content (the IDE's tool window; a host here).
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.ExternalSources.ILViewer
{
  [SolutionComponent]
  public class IlViewerManager : IIlViewerManager
  {
    private IProperty<bool> myIsVisible;

    public IProperty<CodeType> CodeType { get; } = new Property<CodeType>("IlViewerManager.CodeType", ILViewer.CodeType.Auto);

    /// <summary>Makes the viewer's content follow whether the IDE shows it.</summary>
    public void IlViewerContentFactory(Lifetime lifetime, IProperty<bool> isVisible) => myIsVisible = isVisible;

    public void ShowIlViewer(CodeType codeType) => CodeType.Value = codeType;
  }
}
