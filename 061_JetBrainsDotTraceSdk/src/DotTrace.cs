/*
 * Opens profiler snapshot files and returns them as IProfile. For each call, OpenProfile builds an
 * SDK parent container that holds the catalog's SDK components, the options and this instance,
 * chained to the shared base container. It then asks the snapshot builder for a snapshot container
 * and watches the result stream until it yields either a profile or an error. Errors, including an
 * unsupported file format, are thrown as DotTraceSdkException.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Catalogs.Filtering;
using JetBrains.Application.Components;
using JetBrains.Application.Extensibility;
using JetBrains.Application.Parts;
using JetBrains.Application.Environment;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.RemotableTree;
using JetBrains.Common.Util.Resources;
using JetBrains.Common.Util.Shell;
using JetBrains.Lifetimes;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.DataStructures.Zones;
using JetBrains.DotTrace.Features;
using JetBrains.DotTrace.Features.ConverterComponents.Local;
using JetBrains.DotTrace.Features.Processing.Timeline.V2;
using JetBrains.DotTrace.Features.Remoting.Interfaces;
using JetBrains.Common.Util.Shell.Remoting.Zones;
using JetBrains.DotTrace.Sdk.SnapshotScope;
using ProfileResult = JetBrains.Common.Util.Union.Union<JetBrains.DotTrace.Sdk.IProfile, JetBrains.DotTrace.Sdk.ProfileOpenError>;
// MelbeTra disable once CheckNamespace
namespace JetBrains.DotTrace.Sdk;

[ShellComponent(Instantiation.ContainerAsyncAnyThreadSkipThemAll)]
[ZoneMarker(typeof(IDotTraceSdkZone), typeof(IDotTraceZone), typeof(ILocalSideZone), typeof(IViewerOpenerZone))]
public class DotTrace
{
  private readonly Lifetime myLifetime;
  private readonly ISnapshotComponentContainerBuilder mySnapshotScopeBuilder;
  [NotNull] private readonly IComponentContainer myBaseComponentContainer;
  private readonly ShellPartCatalogSet myCatalogSet;

  /// <summary>
  /// A nested set of presets, separate from the top-level ExpandingTreeStrategy type and with
  /// different values. Only Default is assignable, so any assignment changes what every later
  /// reader gets.
  /// </summary>
  public static class ExpandingTreeStrategy
  {
    public static readonly UpdateRequestOptions ExpandUpToBranchingPoint = new(null, 0.8, true, true, 1);
    /// <summary>
    /// Static initializers run in textual order, so this reads the already built field above.
    /// Placed before that field, it would capture null.
    /// </summary>
    public static UpdateRequestOptions Default = ExpandUpToBranchingPoint;
  }

  public DotTrace(Lifetime lifetime,
    [NotNull] ISnapshotComponentContainerBuilder snapshotScopeBuilder,
    [NotNull] IComponentContainer baseComponentContainer,
    ShellPartCatalogSet catalogSet)
  {
    myLifetime = lifetime;
    mySnapshotScopeBuilder = snapshotScopeBuilder ?? throw new ArgumentNullException(nameof(snapshotScopeBuilder));
    myBaseComponentContainer = baseComponentContainer ?? throw new ArgumentNullException(nameof(baseComponentContainer));
    myCatalogSet = catalogSet;
  }

  /// <summary>
  /// Builds a fresh container for each opened profile that lives for the given lifetime, so each
  /// call registers its own options.
  /// </summary>
  private async Task<IComponentContainer> BuildSdkParentContainer(Lifetime lifetime, DotTraceSdkContainerOptions options)
  {
    var container = new ComponentContainer(lifetime, "DotTraceSdk", null)
      .RegisterCatalog<DotTraceSdkComponentAttribute>(myCatalogSet, PartSelector.Default)
      .Register(options)
      .Register(this)
      .ChainTo(myBaseComponentContainer);

    // Waits for the base container's async composition first. Only then does it compose this
    // container, and it waits just for the sync phase before returning.
    await myBaseComponentContainer.GetComponent<IContainerComposing>().WhenContainerAsyncComposed();
    await container
      .ComposeAsync()
      .WhenContainerSyncComposed();
    return container;
  }

  public async Task<IProfile> OpenProfile(Lifetime lifetime, FilePathWithHandle profilePath, bool treatSnapshotConvertingWarningsAsErrors = false)
  {
    // The profile's components are bound to this intersected lifetime, so ending either the
    // caller's lifetime or this component's lifetime ends them.
    var profileLifetime = lifetime.Intersect(myLifetime);
    var options = new DotTraceSdkContainerOptions(treatSnapshotConvertingWarningsAsErrors);
    var parentContainer = await BuildSdkParentContainer(profileLifetime, options);
    // Fails before any snapshot work when no builder recognizes the file, with a localized
    // unsupported-format message that names the file.
    var contextBuilder = mySnapshotScopeBuilder.FindBuilderForSnapshotFile(profilePath) ?? throw new DotTraceSdkException(new ProfileOpenError(string.Format(Strings.OpenSnapshotUtil_UnsupportedFormat, profilePath.Name)));
    // Each emitted build result becomes a provider of ProfileResult. Flatten merges these, null
    // entries are dropped, and the first valid result within SdkDefaults' one-minute timeout is
    // taken.
    var buildResult = await mySnapshotScopeBuilder
      .BuildSnapshotComponentContainer(
        profileLifetime: profileLifetime,
        profilePath: profilePath,
        conversionFlags: null,
        scope: SnapshotOpeningScenario.Open,
        builder: contextBuilder,
        parentContainer: parentContainer,
        0,
        additionalZones: new[] { typeof(IDotTraceSdkZone), typeof(IDotTraceSdkInternalZone) })
      .Transform(result =>
        {
          // A null result maps to null, which the Filter after Flatten discards.
          if (result is null)
            return null;
          if (result.HasContainer)
          {
            var container = result.Container;
            // A container that already exposes IProfile yields success immediately.
            var profile = container.TryGetComponent<IProfile>();
            if (profile is not null)
              return new ProfileResult(profile).AsDataProvider();
            // With no profile yet, nothing is emitted while processing runs. An error built from
            // the state's text is emitted only once processing has finished unsuccessfully.
            if (container.TryGetComponent<SnapshotProcessorComponent>() is { } snapshotProcessorComponent)
            {
              return snapshotProcessorComponent.ProcessingPipe.State
                .Filter(p => p.IsFinished && !p.Success ? ValuePassBehavior.PassAndContinueUpdate : ValuePassBehavior.ContinueUpdate)
                .Transform(p => new ProfileResult(new ProfileOpenError(p.ToString())));
            }
            else
              return new ProfileResult(new ProfileOpenError($"Unknown snapshot container received: {container}")).AsDataProvider();
          }

          // Without a container, a reported error becomes the error text. A result with neither a
          // container nor an error is reported as inconsistent.
          if (result.HasError())
            return new ProfileResult(new ProfileOpenError(result.GetErrorText(profilePath.FilePath))).AsDataProvider();
          return new ProfileResult(new ProfileOpenError("Inconsistent snapshot container state")).AsDataProvider();
        })
      .Flatten(true)
      .Filter(profile => profile is not null)
      .GetFirstValidResult(SdkDefaults.DefaultDataPipesRequestTimeout);
    // Success returns the profile, and any ProfileOpenError is thrown as DotTraceSdkException.
    return buildResult.Match(p => p, e => throw new DotTraceSdkException(e));
  }
}
