// Stand-in for the vendor platform's LinkNavigator: navigates to the link of a stack trace: a line
// of a file (opened in an editor, the caret on that line) or a type of the code model (its declarations).
using System;
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.StackTraces;
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.TextControl;
using JetBrains.Util;

namespace JetBrains.IDE.StackTrace
{
  [SolutionComponent]
  public class LinkNavigator
  {
    public void Navigate(string link, ISolution solution)
    {
      if (link.StartsWith(StackTracePathResolver.FileLinkPrefix, StringComparison.Ordinal))
      {
        var parts = link.Substring(StackTracePathResolver.FileLinkPrefix.Length).Split(':');
        var path = string.Join(":", parts.Take(parts.Length - 2));
        var textControl = solution.GetComponent<IEditorManager>().OpenFile(VirtualFileSystemPath.Parse(path, InteractionContext.SolutionContext), OpenFileOptions.DefaultActivate);
        var line = int.Parse(parts[^2]);
        if (textControl == null || line < 1) return;
        var text = textControl.Document.GetText();
        var offset = 0;
        for (var i = 1; i < line && offset >= 0; i++) offset = text.IndexOf('\n', offset) is var next and >= 0 ? next + 1 : -1;
        if (offset >= 0) textControl.Caret.MoveTo(Math.Min(text.Length, offset + Math.Max(0, int.Parse(parts[^1]) - 1)), CaretVisualPlacement.Generic);
        return;
      }
      if (link.StartsWith(StackTraceHighlighterUtil.ElementLinkPrefix, StringComparison.Ordinal))
      {
        var type = solution.GetPsiServices().Symbols.GetSymbolScope(LibrarySymbolScope.FULL, true)
          .GetTypeElementByCLRName(link.Substring(StackTraceHighlighterUtil.ElementLinkPrefix.Length));
        var declaration = type?.GetDeclarations().FirstOrDefault();
        if (declaration != null)
          NavigationManager.GetInstance(solution).Navigate(new TextNavigationPoint(declaration.GetSourceFile(), declaration.GetDocumentRange().TextRange),
            NavigationOptions.FromWindowContext(new JetBrains.Application.UI.PopupLayout.PopupWindowContextSource(), type.ShortName));
      }
    }
  }
}
