// Stand-in for the vendor platform's helpers from a source file to its code-model services and syntax trees.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi
{
  public static class PsiFilesExtensions
  {
    public static IPsiServices GetPsiServices(this IPsiSourceFile sourceFile) => sourceFile.GetSolution().GetPsiServices();

    /// <summary>The context that the file's references resolve in.</summary>
    public static JetBrains.Metadata.Reader.API.IModuleReferenceResolveContext GetResolveContext(this IPsiSourceFile sourceFile) => sourceFile.ResolveContext;

    /// <summary>The syntax trees of the file in languages of type TLanguage.</summary>
    public static IEnumerable<IFile> GetPsiFiles<TLanguage>(this IPsiSourceFile sourceFile) where TLanguage : PsiLanguageType =>
      sourceFile.GetPsiServices().Files.GetPsiFiles(sourceFile).Where(f => f.Language is TLanguage);

    /// <summary>The tree of the file's primary language.</summary>
  public static IFile GetPrimaryPsiFile(this IPsiSourceFile sourceFile) => sourceFile.GetPsiServices().Files.GetPrimaryPsiFile(sourceFile);

  /// <summary>The tree of the file's primary language, if it is of type TLanguage.</summary>
    public static IFile GetDominantPsiFile<TLanguage>(this IPsiSourceFile sourceFile) where TLanguage : PsiLanguageType =>
      sourceFile.GetPsiFiles<TLanguage>().FirstOrDefault();
  
    /// <summary>The trees of the file in each of its languages (the stand-in's trees each cover the whole file).</summary>
    public static IEnumerable<IFile> EnumerateDominantPsiFiles(this IPsiSourceFile sourceFile) =>
      sourceFile.GetPsiServices().Files.GetPsiFiles(sourceFile);

    /// <summary>The tree of the file in the language that holds the range (the stand-in's trees each cover the whole file).</summary>
    public static IFile GetPsiFile(this IPsiSourceFile sourceFile, PsiLanguageType language, JetBrains.DocumentModel.DocumentRange range) =>
      sourceFile.GetPsiServices().Files.GetPsiFiles(sourceFile).FirstOrDefault(file => Equals(file.Language, language));

    /// <summary>The file's one tree in the language, or null where it has none or several.</summary>
    public static IFile GetTheOnlyPsiFile(this IPsiSourceFile sourceFile, PsiLanguageType language)
    {
      var files = sourceFile.GetPsiServices().Files.GetPsiFiles(sourceFile).Where(file => Equals(file.Language, language)).ToList();
      return files.Count == 1 ? files[0] : null;
    }

    /// <summary>The tree of the file in a language of type TLanguage that holds the range.</summary>
    public static IFile GetPsiFile<TLanguage>(this IPsiSourceFile sourceFile, JetBrains.DocumentModel.DocumentRange range) where TLanguage : PsiLanguageType =>
      sourceFile.GetPsiFiles<TLanguage>().FirstOrDefault();
  }
}
