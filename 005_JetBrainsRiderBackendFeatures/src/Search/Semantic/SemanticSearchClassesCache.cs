/*
 * Semantic-search cache for class declarations in C# files, built on SemanticSearchCacheBase. Each
 * entity id is the file's prefix from GetEntityIdPrefix followed by the CLR name of a declared
 * type. The cache is active only while the application-wide class-cache setting is on and Blocked
 * is false, and the client model's IsClassSearchEnabled flag is pushed into that setting.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Caches;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Search.Semantic;

#nullable enable
[PsiComponent(Instantiation.ContainerAsyncPrimaryThread)]
public class SemanticSearchClassesCache : SemanticSearchCacheBase
{
    public SemanticSearchClassesCache(ILogger logger, Lifetime lifetime, [NotNull] SolutionModel solutionModel, [NotNull] IPsiModules modules, [NotNull] ICacheEventsService cacheEventsService, [NotNull] IShellLocks locks,
        [NotNull] IPersistentIndexManager persistentIndexManager, [NotNull] IPsiFiles psiFiles, [NotNull] ISettingsStore store)
        : base(logger, lifetime, locks, modules, persistentIndexManager, cacheEventsService, psiFiles)
    {
        var solution = solutionModel.GetCurrentSolution();
        var semanticSearchModel = solution.GetSemanticSearchModel();
        var settings = store.BindToContextLive(lifetime, ContextRange.ApplicationWide).GetValueProperty<SemanticCacheSettings, bool>(lifetime, key => key.SemanticClassCacheEnabled);
        // Changes to the client's class-search flag are written into the setting, so toggling it
        // on the client also updates the stored value.
        semanticSearchModel.IsClassSearchEnabled.FlowInto(lifetime, settings);
        // Recomputed whenever either input changes; for example, a setting of true with Blocked
        // true gives false, and only true with false gives true.
        Active = CompositeProperty<bool, bool, bool>.Create(lifetime, settings, Blocked, (valueOne, valueTwo) => valueOne && !valueTwo);
    }

    protected override string GetName()
    {
        return "ClassesSemanticCache";
    }

    protected override CacheType GetCacheType() => CacheType.Classes;

    /// <summary>
    /// Files in any other language are left to the base class's handling of unsupported languages.
    /// </summary>
    protected override bool IsLanguageSupported(PsiLanguageType language) => language.Is<CSharpLanguage>();

    public override IProperty<bool> Active { get; }

    protected override IEnumerable<string> ParseEntities(LanguageService languageService, IFile file)
    {
        var entities = languageService.FindTypeDeclarations(file);
        var filePrefix = GetEntityIdPrefix(file);
        // Ids are a plain concatenation with no separator added here, and the projection is lazy,
        // so names are read only when the caller enumerates the result.
        return entities.Select(declaration => filePrefix + declaration.CLRName);
    }
}
