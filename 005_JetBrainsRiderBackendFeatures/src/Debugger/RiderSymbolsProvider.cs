/*
 * Supplies symbol-server sources for a URL-based symbols provider from a live, application-wide
 * setting. IsApplicable accepts every assembly. Each time SymbolsSources is read, the current
 * server-list string is split into entries, and the entries flagged as used become sources that
 * share CacheDirectory.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Debug.Pdb;
using JetBrains.Metadata.Reader.API;
using JetBrains.MelbeTra.Resources.Settings;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.Rider.Backend.Features.Debugger.Settings;
using JetBrains.Symbols;
using JetBrains.Symbols.Providers;
using JetBrains.Symbols.SymbolsCache;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger
{
  [ShellComponent]
  public class RiderSymbolsProvider : UrlSourceSymbolProvider
  {
    [NotNull] private readonly Lifetime myLifetime;
    private readonly IContextBoundSettingsStoreLive mySettingsStoreLive;
    
    public RiderSymbolsProvider([NotNull] Lifetime lifetime, [NotNull] ISettingsStore settingsStore,
      SymbolSourceSymbolsCache symbolSourceSymbolsCache, ISymbolsDownloader symbolsDownloader)
      : base(symbolSourceSymbolsCache, symbolsDownloader)
    {
      if (settingsStore == null) throw new ArgumentNullException(nameof(settingsStore));
      myLifetime = lifetime;
      // Binding the store live for the component lifetime means each read of SymbolsSources sees
      // the setting's current value, not a snapshot taken at construction.
      mySettingsStoreLive = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
    }

    protected override bool IsApplicable(IDebugAssemblyInfo assemblyInfo)
    {
      return true;
    }

    public override System.Collections.Generic.IEnumerable<SymbolsSource> SymbolsSources =>
      mySettingsStoreLive.GetValueProperty(myLifetime,
          RiderSymbolServersSettingsKey.ServerListValueExpression)
        .Value
        .Split(new[] {'|'})
        .Where(entry => !entry.IsEmpty() && entry[0] == '1')
        .Select(entry => new SymbolsSource(entry.Substring(1), CacheDirectory));
  }

}
