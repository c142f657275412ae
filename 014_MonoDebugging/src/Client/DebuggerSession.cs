using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Autofac;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugging.Autofac;
using Mono.Debugging.Autofac.AssembliesProviders;
using Mono.Debugging.Backend;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Tools;
using Mono.Debugging.Utils;
using TypeSystem;

namespace Mono.Debugging.Client
{
  /// <summary>
  /// A debugging session: its options, the debuggee's timestamp, and the container that creates
  /// the session's components. Every class marked [DebuggerSessionComponent] in the given
  /// assemblies (for no debugger type, or for this session's or a base of it) is registered, generic ones as open
  /// generics; [Injected] properties are set after creation, and IInitializable components are
  /// initialized once all are injected.
  /// </summary>
  public abstract class DebuggerSession<TValue> : IDebuggerSessionInternal, IDisposable where TValue : class
  {
    private IContainer myContainer;
    private readonly LifetimeDefinition myLifetimeDefinition;
    [CanBeNull] private LifetimeDefinition myContainerLifetime;
    private int myDebuggeeTimestamp;
    private volatile bool myCustomNotificationsEnabled = true;

    protected DebuggerSession([NotNull] DebuggerSessionOptions options, [CanBeNull] Type debuggerType,
      [NotNull] IInjectableAssembliesProvider assembliesProvider, [CanBeNull] Action<ContainerBuilder> registerRuntimeParts = null)
    {
      myLifetimeDefinition = new LifetimeDefinition();
      Options = options;
      Logger = JetBrains.Util.Logging.Logger.GetLogger(GetType());
      var builder = new ContainerBuilder();
      builder.RegisterInstance(this).As(GetType()).As<DebuggerSession<TValue>>().As<IDebuggerSession>().As<IDebuggerSessionInternal>().ExternallyOwned();
      builder.RegisterInstance(Logger).As<ILogger>();
      builder.Register(_ => myLifetimeDefinition.Lifetime).As<Lifetime>();
      RegisterComponents(builder, debuggerType, assembliesProvider.GetAssemblies());
      registerRuntimeParts?.Invoke(builder);
      myContainer = builder.Build();
    }

    /// <summary>
    /// A session that is itself a component of its debugger type: <see cref="DebuggerSessionFactory"/>
    /// creates it in the container it built, then hands it the container and the options.
    /// </summary>
    protected DebuggerSession(Lifetime lifetime, [NotNull] ILogger logger)
    {
      myLifetimeDefinition = lifetime.CreateNested();
      Logger = logger;
    }

    internal void Attach([NotNull] IContainer container, [NotNull] DebuggerSessionOptions options, [NotNull] LifetimeDefinition containerLifetime)
    {
      myContainer = container;
      Options = options;
      myContainerLifetime = containerLifetime;
    }

    /// <summary>
    /// Registers every class marked [DebuggerSessionComponent] in the assemblies (for no debugger
    /// type, or for the given one or a base of it), but the sessions themselves.
    /// </summary>
    internal static void RegisterComponents([NotNull] ContainerBuilder builder, [CanBeNull] Type debuggerType, [NotNull] IEnumerable<Assembly> assemblies)
    {
      foreach (var type in assemblies.SelectMany(GetLoadableTypes))
      {
        if (!IsComponentFor(type, debuggerType) || IsSession(type)) continue;
        // Injected properties are set once the whole resolution is done, so dependencies may form
        // cycles; a component is initialized after its own properties are set.
        // An open generic component is registered as the open generic interfaces it implements
        // with its own type parameters; the others cannot be bound. Another is registered as itself,
        // its interfaces and its abstract base classes.
        if (type.IsGenericTypeDefinition)
          builder.RegisterGeneric(type).AsSelf().As(GetOpenGenericServices(type)).SingleInstance()
            .PropertiesAutowired(new InjectedPropertySelector(), allowCircularDependencies: true)
            .OnActivated(e => (e.Instance as IInitializable)?.Initialize());
        else
          builder.RegisterType(type).AsSelf().AsImplementedInterfaces().As(GetAbstractBases(type)).SingleInstance()
            .PropertiesAutowired(new InjectedPropertySelector(), allowCircularDependencies: true)
            .OnActivated(e => (e.Instance as IInitializable)?.Initialize());
      }
    }

    internal static bool IsComponentFor([NotNull] Type type, [CanBeNull] Type debuggerType)
    {
      var attribute = type.GetCustomAttribute<DebuggerSessionComponentAttribute>();
      return attribute != null && !type.IsAbstract &&
             (attribute.DebuggerType == null || debuggerType != null && attribute.DebuggerType.IsAssignableFrom(debuggerType));
    }

    internal static bool IsSession([NotNull] Type type)
    {
      for (var current = type; current != null; current = current.BaseType)
        if (current.IsGenericType && current.GetGenericTypeDefinition() == typeof(DebuggerSession<>))
          return true;
      return false;
    }

    internal static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
    {
      try
      {
        return assembly.GetTypes();
      }
      catch (ReflectionTypeLoadException e)
      {
        return e.Types.Where(x => x != null);
      }
    }

    private static Type[] GetAbstractBases(Type type)
    {
      var bases = new List<Type>();
      for (var current = type.BaseType; current != null; current = current.BaseType)
        if (current.IsAbstract)
          bases.Add(current);
      return bases.ToArray();
    }

    private static Type[] GetOpenGenericServices(Type type) =>
      type.GetInterfaces()
        .Where(x => x.IsGenericType && x.GetGenericArguments().All(argument => argument.IsGenericParameter && argument.DeclaringType == type))
        .Select(x => x.GetGenericTypeDefinition())
        .ToArray();

    /// <summary>Selects the properties marked [Injected], whatever their setter's access.</summary>
    internal sealed class InjectedPropertySelector : global::Autofac.Core.IPropertySelector
    {
      public bool InjectProperty(PropertyInfo propertyInfo, object instance) => propertyInfo.GetCustomAttribute<InjectedAttribute>() != null;
    }

    [NotNull] protected ILogger Logger { get; }

    /// <summary>The session's component of the given type, created with its dependencies on first request.</summary>
    [NotNull]
    public T GetComponent<T>() where T : class => myContainer.Resolve<T>();

    public DebuggerSessionOptions Options { get; private set; }

    public IEvaluationOptions EvaluationOptions => Options.EvaluationOptions;

    public abstract ITypeUniverse TypeUniverse { get; }

    public IAppDomainsManager AppDomainsManager => GetComponent<IAppDomainsManager>();

    public IOperationsController OperationsController => GetComponent<IOperationsController>();

    public bool CustomNotificationsEnabled => myCustomNotificationsEnabled;

    public void SetEnableCustomNotification(bool enabled) => myCustomNotificationsEnabled = enabled;

    public event EventHandler<ModuleLoadedEventArgs> ModuleLoaded;
    public event EventHandler<ModuleLoadedEventArgs> ModuleUnloaded;

    protected void OnModuleLoaded(ModuleLoadedEventArgs args) => ModuleLoaded?.Invoke(this, args);
    protected void OnModuleUnloaded(ModuleLoadedEventArgs args) => ModuleUnloaded?.Invoke(this, args);

    public virtual bool IsMixedMode => false;

    public int DebuggeeTimestamp => Volatile.Read(ref myDebuggeeTimestamp);

    public int IncrementDebuggeeTimestamp() => Interlocked.Increment(ref myDebuggeeTimestamp);

    public TimestampedValue<T> CreateTimestampedValue<T>(Func<T> factory) => new(this, factory);

    /// <summary>A value computed again after the debuggee has run; dropped when the lifetime ends.</summary>
    public InvalidatableValue<T> CreateResetOnContinueValue<T>(Lifetime lifetime, Func<T> factory)
    {
      var value = new InvalidatableValue<T>(this, factory);
      lifetime.OnTermination(value.Reset);
      return value;
    }

    /// <summary>The session's lifetime: it ends when the session is disposed.</summary>
    public Lifetime Lifetime => myLifetimeDefinition.Lifetime;

    public virtual void Dispose()
    {
      myLifetimeDefinition.Terminate();
      myContainerLifetime?.Terminate();
      myContainer.Dispose();
    }
  }
}
