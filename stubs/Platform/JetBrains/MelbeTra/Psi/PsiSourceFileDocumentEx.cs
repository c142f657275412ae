// Stand-in for the vendor platform's helpers from a document to the code model: its source file in a solution.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi
{
  public static class PsiSourceFileDocumentEx
  {
    public static JetBrains.Metadata.Reader.API.IModuleReferenceResolveContext GetContext(this JetBrains.TextControl.ITextControl textControl, ISolution solution) =>
      textControl.Document.GetContext(solution);

    public static IPsiSourceFile GetPsiSourceFile(this IDocument document, ISolution solution) =>
      solution.GetComponent<IPsiModules>().GetPsiSourceFile(document);

    /// <summary>The source files of the document in the solution (its one file of the code model, if any).</summary>
    public static System.Collections.Generic.IEnumerable<IPsiSourceFile> GetPsiSourceFiles(this IDocument document, ISolution solution) =>
      document.GetPsiSourceFile(solution) is { } file ? new[] { file } : System.Array.Empty<IPsiSourceFile>();

  /// <summary>The resolve context of the document's module (the stand-in resolves no references: none).</summary>
  public static JetBrains.Metadata.Reader.API.IModuleReferenceResolveContext GetContext(this IDocument document, ISolution solution) => null;
  
  /// <summary>The resolve context of a data context's module (the stand-in resolves no references: none).</summary>
  public static JetBrains.Metadata.Reader.API.IModuleReferenceResolveContext GetContext(this JetBrains.Application.DataContext.IDataContext context) => null;
  /// <summary>The resolve context of a source file's module (the stand-in resolves no references: none).</summary>
  public static JetBrains.Metadata.Reader.API.IModuleReferenceResolveContext GetContext(this JetBrains.MelbeTra.Psi.Files.IPsiFiles files, IPsiSourceFile sourceFile) => null;
  }
}
