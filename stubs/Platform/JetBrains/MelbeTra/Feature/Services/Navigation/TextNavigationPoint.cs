// Stand-in for the vendor platform's TextNavigationPoint: an offset of a file of the code, which
// navigation opens in an editor with the caret there.
using System.Threading.Tasks;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.IDE;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.TextControl;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Navigation
{
  public class TextNavigationPoint : INavigationPoint
  {
    public TextNavigationPoint(IPsiSourceFile sourceFile, int offset) : this(sourceFile, new TextRange(offset)) { }

    public TextNavigationPoint(IPsiSourceFile sourceFile, TextRange range)
    {
      SourceFile = sourceFile;
      Range = range;
    }

    public IPsiSourceFile SourceFile { get; }
    public TextRange Range { get; }

    public Task<bool> Navigate(NavigationOptions options)
    {
      var editorManager = SourceFile.GetSolution().GetComponent<IEditorManager>();
      var textControl = editorManager.OpenProjectFile(SourceFile.ToProjectFile(), new OpenFileOptions(options.Activate, options.TabOptions));
      textControl?.Caret.MoveTo(Range.StartOffset, CaretVisualPlacement.DontScrollIfVisible);
      return Task.FromResult(textControl != null);
    }

    /// <summary>Navigates through the solution's navigation manager, with a popup anchored at the source.</summary>
    public void Navigate(PopupWindowContextSource source) =>
      NavigationManager.GetInstance(SourceFile.GetSolution()).Navigate(this, NavigationOptions.FromWindowContext(source, SourceFile.Name));

    public IconId GetPresentationImage() => null;
    public RichText GetPresentationText() => new RichText(SourceFile.Name);
    public RichText GetSecondaryPresentationText() => RichText.Empty;
  }
}
