/*
 * Exposes two solution-scoped preview settings as live properties and hands out nested lifetimes
 * tied to whether preview is on or off. The settings store is bound live to the solution's data
 * context, and GetValueProperty keeps both properties in step with setting changes. Each lifetime
 * is created lazily on first request and cached in its definition. When the enabled value flips,
 * the matching definition is terminated and cleared, so the next request after a flip gets a fresh
 * lifetime.
 */
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Options;

namespace JetBrains.Rider.Backend.Features.Preview.WPF
{
  [SolutionComponent]
  public class WpfPreviewSettingsManager
  {
    private readonly Lifetime myLifetime;
    /// <summary>
    /// Null until first requested in the matching state, and again after termination.
    /// </summary>
    [CanBeNull] private LifetimeDefinition myPreviewEnabledLifetimeDefinition;
    [CanBeNull] private LifetimeDefinition myPreviewDisabledLifetimeDefinition;
    
    [NotNull]
    public IProperty<bool> IsPreviewEnabled { get; }
    [NotNull]
    public IProperty<bool> ShouldOpenPreviewEditor { get; }
    
    public WpfPreviewSettingsManager(Lifetime lifetime,
      [NotNull] ISettingsStore settingsStore,
      [NotNull] ISolution solution)
    {
      myLifetime = lifetime;
      IsPreviewEnabled = new Property<bool>(lifetime, GetType().Name + "::IsPreviewEnabled");
      
      var boundSettingsStore = settingsStore.BindToContextLive(lifetime,
        ContextRange.Smart(solution.ToDataContext())
        );
      
      IsPreviewEnabled = boundSettingsStore.GetValueProperty(lifetime, XamlPreviewSettingsAccessors.WpfPreviewEnabled);
      ShouldOpenPreviewEditor = boundSettingsStore.GetValueProperty(lifetime, XamlPreviewSettingsAccessors.OpenPreviewEditor);
      // Turning the preview off ends the lifetime of what was made while it was on, and back.
      IsPreviewEnabled.Change.Advise(lifetime, args =>
      {
        // Termination happens only if a definition was created, that is, only if someone asked for
        // that lifetime.
        if (args.New && myPreviewDisabledLifetimeDefinition != null) TerminatePreviewDisabledLifetime();
        if (!args.New && myPreviewEnabledLifetimeDefinition != null) TerminatePreviewEnabledLifetime();
      });
    }

    /// <summary>
    /// Lasts while the preview stays enabled; null while it is disabled.
    /// </summary>
    public Lifetime? GetPreviewEnabledLifetime() => IsPreviewEnabled.Value
      ? (myPreviewEnabledLifetimeDefinition ??= myLifetime.CreateNested()).Lifetime
      : null;

    /// <summary>
    /// Lasts while the preview stays disabled; null while it is enabled.
    /// </summary>
    public Lifetime? GetPreviewDisabledLifetime() => !IsPreviewEnabled.Value
      ? (myPreviewDisabledLifetimeDefinition ??= myLifetime.CreateNested()).Lifetime
      : null;

    private void TerminatePreviewEnabledLifetime()
    {
      // Example: while enabled, a caller gets lifetime L1; switching off terminates L1 and clears
      // the field; after switching on again, the next call creates a new lifetime L2.
      myPreviewEnabledLifetimeDefinition.Terminate();
      myPreviewEnabledLifetimeDefinition = null;
    }

    private void TerminatePreviewDisabledLifetime()
    {
      // Reached only when the definition is non-null, as checked by the change handler.
      myPreviewDisabledLifetimeDefinition.Terminate();
      myPreviewDisabledLifetimeDefinition = null;
    }
  }
}
