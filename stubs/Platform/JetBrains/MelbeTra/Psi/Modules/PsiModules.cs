// Stand-in for the vendor platform's modules of a solution: one module, the solution's, whose source files are the documents that the backend holds (each with its text and its language by extension; no module references, no assemblies), compiled for any framework.
using System.Runtime.CompilerServices;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Modules
{
  [SolutionComponent]
  public class PsiModules : IPsiModules, IPsiModule
  {
    private readonly ISolution mySolution;
    private readonly ILanguageManager myLanguageManager;
    private readonly ConditionalWeakTable<IDocument, IPsiSourceFile> mySourceFiles = new ConditionalWeakTable<IDocument, IPsiSourceFile>();

    public PsiModules(ISolution solution, ILanguageManager languageManager)
    {
      mySolution = solution;
      myLanguageManager = languageManager;
    }

    public string Name => mySolution.Name;
    public ISolution GetSolution() => mySolution;

    /// <summary>The framework of the module: the solution's one module compiles for any.</summary>
    public JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId TargetFrameworkId { get; } =
      JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId.Create(global::NuGet.Frameworks.NuGetFramework.AnyFramework);

    public IPsiSourceFile GetPsiSourceFile(IDocument document) =>
      document == null ? null : mySourceFiles.GetValue(document, d => new DocumentPsiSourceFile(this, d, myLanguageManager.GetLanguageByFileName(d.Moniker)));

    /// <summary>The source files of the documents held for the project file's path.</summary>
    public System.Collections.Generic.IEnumerable<IPsiSourceFile> GetPsiSourceFilesFor(IProjectFile projectFile) =>
      System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(mySourceFiles, pair => pair.Key.Moniker == projectFile.Location.FullPath), pair => pair.Value));
  }
}
