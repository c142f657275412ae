// Stand-in for the vendor platform's AI code completion: the code that the assistant is given around the
// caret of an editor, the caret's member declaration in the code model, and the session that takes its answer.
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.AI.Explain;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;
using JetBrains.TextControl.DataContext;

namespace JetBrains.MelbeTra.Feature.Services.AI.CodeCompletion
{
  [SolutionComponent]
  public class CodeCompletionProvider
  {
    private readonly ISolution mySolution;

    public CodeCompletionProvider(ISolution solution) { mySolution = solution; }

    /// <summary>The caret's member, with the placeholder where the caret stands; false where the caret is in no member.</summary>
    public bool TryCreateCompletionCodeSet(IDataContext context, string placeholder, CompletionInvocationEventType eventType,
      out IList<CodeSet> codeSets, out IPsiSourceFile sourceFile)
    {
      codeSets = null;
      var declaration = FindCaretMember(context, out sourceFile, out var caret);
      if (declaration == null) return false;
      var text = declaration.GetText();
      var at = caret - declaration.GetDocumentRange().TextRange.StartOffset;
      codeSets = new List<CodeSet> { new CodeSet(sourceFile, text.Substring(0, at) + placeholder + text.Substring(at)) };
      return true;
    }

    /// <summary>A session that takes the answer for the caret's member; false where the caret is in no member.</summary>
    public bool TryComplete(IDataContext context, CompletionInvocationEventType eventType, out ICodeCompletionSession session, out string languageType)
    {
      session = null;
      languageType = null;
      if (FindCaretMember(context, out var sourceFile, out _) == null) return false;
      languageType = sourceFile.LanguageType.PresentableName;
      session = new CodeCompletionSession();
      return true;
    }

    private ITypeMemberDeclaration FindCaretMember(IDataContext context, out IPsiSourceFile sourceFile, out int caret)
    {
      sourceFile = null;
      caret = -1;
      var textControl = context.GetData(TextControlDataConstants.TEXT_CONTROL);
      if (textControl == null) return null;
      caret = textControl.Caret.Position.Value.Offset;
      sourceFile = textControl.Document.GetPsiSourceFile(mySolution);
      return sourceFile?.GetPrimaryPsiFile()?.FindNodeAt(new DocumentRange(textControl.Document, caret))?.GetContainingNode<ITypeMemberDeclaration>();
    }
  }
}
