// Stand-in for the vendor platform's IIlViewerManager: shows the IL viewer for the editor's caret.
namespace JetBrains.MelbeTra.ExternalSources.ILViewer
{
  public interface IIlViewerManager
  {
    void ShowIlViewer(CodeType codeType);
  }
}
