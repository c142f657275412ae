/*
 * Keeps process-wide lists of hot-reload extensions that are found by reflection in registered
 * assemblies, wrapped in decorators and kept sorted by their Order. The static constructor
 * registers this library's own assembly, so its built-in extensions are present before any other
 * registration. RegisterAssembly mutates the lists under the write lock. Freeze takes the read
 * lock and returns a scope that releases it. The read-only collections are views over the same
 * lists, not copies, so readers see later registrations and should read them inside a Freeze
 * scope.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Planning.Expanders;
using LanraRio.Wpf.XamlReloader.Planning.Generators;
using LanraRio.Wpf.XamlReloader.Preserving;
using LanraRio.Wpf.XamlReloader.Preserving.Tracking;
using LanraRio.Wpf.XamlReloader.Telemetry;

namespace LanraRio.Wpf.XamlReloader;

/// <summary>
/// Contains the list of all known hot-reload extensions (<see cref="IStateSaver"/>, <see cref="IDirtyRuleProvider"/>, ...) by providing functions to registering new ones.
/// </summary>
public static class HotReloadExtensionRegistry
{
    private static readonly ILogger ourLogger = LoggerProvider.Create(typeof(HotReloadExtensionRegistry));

    private static readonly Assembly ourAssembly = typeof(HotReloadExtensionRegistry).Assembly;

    private static readonly ReaderWriterLockSlim ourLock = new();
    private static readonly List<IStateSaver> ourStateSavers = [];
    private static readonly List<IDirtyPropertyRule> ourDirtyPropertyRules = [];
    private static readonly List<IActionGenerator> ourActionGenerators = [];
    private static readonly List<IOpExpander> ourOperationExpanders = [];

    /// <summary>
    /// These wrap the live lists, so a read done outside Freeze can run at the same time as
    /// RegisterAssembly adding to and sorting them.
    /// </summary>
    internal static ReadOnlyCollection<IStateSaver> StateSavers { get; } = new(ourStateSavers);
    internal static ReadOnlyCollection<IDirtyPropertyRule> DirtyPropertyRules { get; } = new(ourDirtyPropertyRules);

    internal static ReadOnlyCollection<IActionGenerator> ActionGenerators { get; } = new(ourActionGenerators);
    internal static ReadOnlyCollection<IOpExpander> OperationExpanders { get; } = new(ourOperationExpanders);

    static HotReloadExtensionRegistry()
    {
        RegisterAssembly(ourAssembly);
    }

    /// <summary>
    /// Discover and register extensions from the provided assembly.
    /// </summary>
    /// <param name="assembly">The target assembly, which may contain extensions.</param>
    public static void RegisterAssembly(Assembly assembly)
    {
        ourLock.EnterWriteLock();
        try
        {
            ourStateSavers.AddRange(Discover<IStateSaver>(assembly).Select(s => new SafeStateSaverDecorator(s)));
            // Sorting the whole list after each AddRange merges new extensions into the existing
            // order. List.Sort is not stable, so extensions with equal Order may end up in any
            // relative order.
            ourStateSavers.Sort((a, b) => a.Order.CompareTo(b.Order));

            // Providers are not kept themselves. The rules from each provider's Get() are
            // flattened into one list that is never sorted.
            foreach (SafeDirtyRuleProviderDecorator ruleProvider in Discover<IDirtyRuleProvider>(assembly).Select(p => new SafeDirtyRuleProviderDecorator(p)))
            {
                ourDirtyPropertyRules.AddRange(ruleProvider.Get());
            }

            ourActionGenerators.AddRange(Discover<IActionGenerator>(assembly).Select(g => new SafeActionGeneratorDecorator(g)));
            ourActionGenerators.Sort((a, b) => a.Order.CompareTo(b.Order));

            ourOperationExpanders.AddRange(Discover<IOpExpander>(assembly).Select(e => new SafeOpExpanderDecorator(e)));
            ourOperationExpanders.Sort((a, b) => a.Order.CompareTo(b.Order));

            ourLogger.LogInfo($"Registered assembly {assembly.GetName().Name}");
        }
        finally
        {
            ourLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// The caller must dispose the result, and RegisterAssembly blocks until it does. With the
    /// lock's default no-recursion policy, a thread already inside a Freeze scope cannot call
    /// Freeze or RegisterAssembly again.
    /// </summary>
    [MustDisposeResource]
    internal static IDisposable Freeze()
    {
        ourLock.EnterReadLock();
        return new FreezeScope(ourLock);
    }

    /// <summary>
    /// Lazy iterator that runs while AddRange in RegisterAssembly enumerates it under the write
    /// lock. It keeps only concrete, closed types assignable to T that have a public parameterless
    /// constructor.
    /// </summary>
    private static IEnumerable<T> Discover<T>(Assembly assembly) where T : class
    {
        Type targetType = typeof(T);

        foreach (Type type in assembly.GetTypes())
        {
            if (type.IsAbstract || type.IsInterface || type.IsGenericTypeDefinition || !targetType.IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
            {
                continue;
            }

            if (TryCreateInstance<T>(type) is { } instance)
            {
                ourLogger.LogDebug($"Found extension {type.Name} as {targetType.Name} from {assembly.GetName().Name}");
                yield return instance;
            }
        }
    }

    /// <summary>
    /// A constructor that throws is logged and yields null, so one broken type is skipped and does
    /// not abort discovery for the rest of the assembly.
    /// </summary>
    [CanBeNull]
    private static T TryCreateInstance<T>(Type type) where T : class
    {
        try
        {
            return Activator.CreateInstance(type) as T;
        }
        catch (Exception e)
        {
            ourLogger.LogWarning($"Failed to instantiate {type.FullName} as {typeof(T).Name}", e);
            return null;
        }
    }

    /// <summary>
    /// Disposing the same scope twice would call ExitReadLock twice on one acquisition.
    /// </summary>
    private readonly struct FreezeScope(ReaderWriterLockSlim rwLock) : IDisposable
    {
        public void Dispose() => rwLock.ExitReadLock();
    }
}
