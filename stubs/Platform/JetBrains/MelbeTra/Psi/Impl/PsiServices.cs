// Stand-in for the vendor platform's code-model services of a solution (a host: the languages'
// parsers are not here, so no file has a syntax tree).
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Impl
{
  [SolutionComponent]
  public class PsiServices : IPsiServices, IPsiFiles, JetBrains.MelbeTra.Psi.Caches.IPsiCaches
  {
    public PsiServices(JetBrains.Lifetimes.Lifetime lifetime, ISolution solution, ILanguageManager languageManager, JetBrains.MelbeTra.Psi.Naming.NamingManager naming,
      JetBrains.MelbeTra.Psi.Caches.IPsiCachesState cachesState, JetBrains.Application.Threading.IShellLocks locks,
      JetBrains.MelbeTra.Psi.Search.SearchDomainFactory searchDomainFactory)
    {
      Solution = solution;
      LanguageManager = languageManager;
      Naming = naming;
      CachesState = new JetBrains.MelbeTra.Psi.Caches.PsiCachesIdleState(lifetime, cachesState);
      myCachesState = cachesState;
      Locks = locks;
      SearchDomainFactory = searchDomainFactory;
    }

    public ISolution Solution { get; }
    public JetBrains.Application.Threading.IShellLocks Locks { get; }
    public JetBrains.MelbeTra.Psi.Search.IFinder Finder { get; } = new JetBrains.MelbeTra.Psi.Search.Finder();
    public JetBrains.MelbeTra.Psi.Search.SearchDomainFactory SearchDomainFactory { get; }

    public IPsiFiles Files => this;
    private readonly JetBrains.MelbeTra.Psi.Caches.IPsiCachesState myCachesState;
    public JetBrains.MelbeTra.Psi.Caches.IPsiCaches Caches => this;

    /// <summary>Brings the caches up to the files; the stand-in's code model reads the files when asked.</summary>
    public void Update() { }

    /// <summary>Runs the main thread's queued work until the caches are ready.</summary>
    public bool WaitForCaches(string reason)
    {
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => !myCachesState.IsIdle.Value, System.TimeSpan.MaxValue);
      return myCachesState.IsIdle.Value;
    }
    public ILanguageManager LanguageManager { get; }
    public JetBrains.MelbeTra.Psi.Naming.NamingManager Naming { get; }
    public JetBrains.MelbeTra.Psi.Caches.PsiCachesIdleState CachesState { get; }

    /// <summary>Brings the code model up to the documents' texts; the stand-in's code model reads them when asked.</summary>
    public void CommitAllDocuments() { }
    public JetBrains.MelbeTra.Psi.Caches.ISymbolCache Symbols { get; } = new JetBrains.MelbeTra.Psi.Caches.SymbolCacheImpl();
    public IPsiTransactions Transactions { get; } = new PsiTransactions();
    public JetBrains.MelbeTra.Psi.Search.IFinder ParallelFinder { get; } = new JetBrains.MelbeTra.Psi.Search.Finder();
    public IEnumerable<IFile> GetPsiFiles(IPsiSourceFile sourceFile) => Enumerable.Empty<IFile>();
    public IFile GetPrimaryPsiFile(IPsiSourceFile sourceFile) => GetPsiFiles(sourceFile).FirstOrDefault();
    public void CommitAllDocumentsAsync(System.Action onCommitted, System.Action onInterrupted) => onCommitted();
  }
}
