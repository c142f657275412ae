/*
 * Defines two application-wide switches for semantic caches and a C# method cache that uses one of
 * them. SemanticSearchSymbolsCache binds the symbol switch live and feeds the frontend model's
 * IsSymbolSearchEnabled into it. The cache is active only while that switch is on and the base
 * class's Blocked is false. For each C# file it emits one entity id per method declared in a type,
 * built from the file prefix, the containing type's CLR name and the method name.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Resources;
using JetBrains.Util;
using Unit = JetBrains.Core.Unit;

namespace JetBrains.Rider.Backend.Features.Search.Semantic
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), typeof(Strings), "SemanticCacheSettingsDescription")]
  public class SemanticCacheSettings
  {
    /// <summary>
    /// Both entries default to false, so each switch starts off until it is set.
    /// </summary>
    [SettingsEntry(false, typeof(Strings), "SemanticClassCacheEnabledDescription")]
    public bool SemanticClassCacheEnabled;
    [SettingsEntry(false, typeof(Strings), "SemanticSymbolCacheEnabledDescription")]
    public bool SemanticSymbolCacheEnabled;
  }

  [PsiComponent]
  public class SemanticSearchSymbolsCache : SemanticSearchCacheBase
  {
    public SemanticSearchSymbolsCache(ILogger logger,
      Lifetime lifetime,
      [NotNull] SolutionModel solutionModel,
      [NotNull] IPsiModules modules,
      [NotNull] ICacheEventsService cacheEventsService,
      [NotNull] IShellLocks locks, 
      [NotNull] IPersistentIndexManager persistentIndexManager, 
      [NotNull] IPsiFiles psiFiles,
      [NotNull] ISettingsStore store) : base(logger, lifetime, locks,
      modules, persistentIndexManager, cacheEventsService, psiFiles)
    {
      var semanticSearchModel = solutionModel.GetCurrentSolution().GetSemanticSearchModel();
      
      // Bound application-wide and live, so changes to the stored setting update this property
      // while the lifetime lasts.
      var isSemanticSymbolCacheEnabled = store.BindToContextLive(lifetime, ContextRange.ApplicationWide)
        .GetValueProperty(lifetime, (SemanticCacheSettings key) => key.SemanticSymbolCacheEnabled);
      
      // Values of the frontend model's property flow into the settings-bound property for the
      // lifetime.
      semanticSearchModel.IsSymbolSearchEnabled.FlowInto(lifetime, isSemanticSymbolCacheEnabled);

      // Active is recomputed from both inputs: enabled true with Blocked false gives true, and
      // every other combination gives false.
      Active = CompositeProperty.Create(lifetime, isSemanticSymbolCacheEnabled, Blocked,
        (valueOne, valueTwo) => valueOne && !valueTwo);
    }

    protected override string GetName()
    {
      return "SymbolsSemanticCache";
    }

    public override IProperty<bool> Active { get; }

    protected override CacheType GetCacheType()
    {
      return CacheType.Symbols;
    }

    protected override IEnumerable<string> ParseEntities(LanguageService languageService, IFile file)
    {
      // Only method declarations are kept; properties, fields and other members produce no entity.
      var declarations = languageService.FindTypeDeclarations(file)
        .SelectMany(declaration => declaration.MemberDeclarations
          .Where(m => m is IMethodDeclaration));
      var filePrefix = GetEntityIdPrefix(file);

      // For example, a method M in type N.C gives filePrefix + "N.C.M".
      return declarations.Select(declaration => filePrefix + GetContainingDeclarationCLRPrefix(declaration) +
                                 declaration.DeclaredName);
    }

    protected override bool IsLanguageSupported(PsiLanguageType language)
    {
      // Only C# files are parsed by this cache.
      return language.Is<CSharpLanguage>();
    }

    private static string GetContainingDeclarationCLRPrefix(ITypeMemberDeclaration declaration)
    {
      var typeDeclaration = declaration.GetContainingTypeDeclaration();
      // A member with no containing type declaration gets an empty type prefix, so its id is the
      // file prefix followed by the name alone.
      return typeDeclaration != null ? typeDeclaration.CLRName + "." : "";
    }
  }
}
