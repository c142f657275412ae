using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Debugger.Common.EnC;
using Debugger.Common.PathResolution;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace Debugger.Common.ManagedSymbols
{
  /// <summary>
  /// The base of the symbol readers: caches the methods by token and the documents by URL, finds a user's document
  /// among the symbols' document names, and drops the caches when the symbols change (edit and continue).
  /// </summary>
  public abstract class ManagedSymbolReaderBase : IManagedSymbolReader
  {
    [NotNull] protected readonly IPathResolutionManager pathResolutionManager;
    private readonly ConcurrentDictionary<uint, IManagedSymbolMethod> myMethods = new();
    private readonly ConcurrentDictionary<string, IManagedSymbolDocument> myDocuments = new(StringComparer.InvariantCultureIgnoreCase);
    private IReadOnlyList<string> myDocumentNames;

    protected ManagedSymbolReaderBase([NotNull] ILogger logger, [NotNull] IEnumerable<string> documentNames, [NotNull] IPathResolutionManager pathResolutionManager,
      [CanBeNull] ISymbolModuleInfo moduleInfo, Lifetime lifetime, SymbolsType symbolsType)
    {
      Logger = logger;
      myDocumentNames = documentNames.ToArray();
      this.pathResolutionManager = pathResolutionManager;
      ModuleInfo = moduleInfo;
      Lifetime = lifetime;
      SymbolsType = symbolsType;
    }

    [NotNull] public ILogger Logger { get; }
    [CanBeNull] public ISymbolModuleInfo ModuleInfo { get; }
    public Lifetime Lifetime { get; }
    public SymbolsType SymbolsType { get; }

    [NotNull] public IReadOnlyList<IManagedSymbolDocument> Documents => GetDocumentsImpl();

    public IManagedSymbolMethod GetMethod(uint token) => myMethods.GetOrAdd(token, GetMethodImpl);

    public IManagedSymbolDocument GetDocument(ISymbolUrl symbolUrl) => myDocuments.GetOrAdd(symbolUrl.OriginUrl, _ => GetDocumentImpl(symbolUrl));

    /// <summary>The document whose name ends with the most of the user's path's folders.</summary>
    public IManagedSymbolDocument GetDocument(IUserDebugPath userPath)
    {
      var nearest = DebugPathsUtils.GetNearestPath(userPath.Path, myDocumentNames ??= GetDocumentsImpl().Select(x => x.Url.OriginUrl).ToArray());
      return nearest == null ? null : GetDocument(new SymbolUrl(nearest));
    }

    /// <summary>The native reader under this one, when it is of the type.</summary>
    [CanBeNull]
    public T TryGetUnmanagedReader<T>() where T : class => TryGetUnmanagedReaderImpl<T>();

    /// <summary>Applies an edit-and-continue update to the symbols; false when the reader can't.</summary>
    public virtual bool TryUpdateReader([NotNull] EnCDelta enCDelta) => false;

    /// <summary>Drops what was read from the old symbols.</summary>
    protected virtual void Reset()
    {
      myMethods.Clear();
      myDocuments.Clear();
      myDocumentNames = null;
    }

    [CanBeNull] protected abstract IManagedSymbolDocument GetDocumentImpl([NotNull] ISymbolUrl url);
    [CanBeNull] protected abstract IManagedSymbolMethod GetMethodImpl(uint token);
    [NotNull] protected abstract IReadOnlyList<IManagedSymbolDocument> GetDocumentsImpl();
    [CanBeNull] protected abstract T TryGetUnmanagedReaderImpl<T>() where T : class;
  }
}
