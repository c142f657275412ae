// Stand-in for the vendor platform's SemanticSearchCacheBase: a cache of a semantic search (a host of the
// IDE's persistent caches: the entities of a file are what the cache parses of its syntax tree).
using System.Collections.Generic;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache
{
  public abstract class SemanticSearchCacheBase
  {
    protected SemanticSearchCacheBase(ILogger logger, Lifetime lifetime, IShellLocks locks, IPsiModules modules,
      IPersistentIndexManager persistentIndexManager, ICacheEventsService cacheEventsService, IPsiFiles psiFiles)
    {
      Logger = logger;
      Blocked = new Property<bool>("Blocked", false);
    }

    protected ILogger Logger { get; }

    /// <summary>Whether the cache is held back (while the solution loads, say).</summary>
    public IProperty<bool> Blocked { get; }

    public abstract IProperty<bool> Active { get; }

    protected abstract string GetName();
    protected abstract CacheType GetCacheType();
    protected abstract bool IsLanguageSupported(PsiLanguageType language);
    protected abstract IEnumerable<string> ParseEntities(LanguageService languageService, IFile file);

    /// <summary>The prefix of the ids of a file's entities: its path and a colon.</summary>
    protected string GetEntityIdPrefix(IFile file) => (file.GetSourceFile()?.Name ?? "") + ":";
  }
}
