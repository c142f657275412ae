using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Autofac.AssembliesProviders;
using Mono.Debugging.Backend;

namespace Mono.Debugging.Client
{
  /// <summary>
  /// Creates the session of a debugger type whose session class is itself a session component
  /// (marked [DebuggerSessionComponent] for that type): the container of the type's components is
  /// built first, the session is created in it with its constructor's components, and every
  /// component that asks for the session (by any of its base classes) gets that one.
  /// </summary>
  public static class DebuggerSessionFactory
  {
    [NotNull]
    public static DebuggerSession<TValue> Create<TValue>([NotNull] DebuggerSessionOptions options, [NotNull] Type debuggerType,
      [NotNull] IInjectableAssembliesProvider assembliesProvider, [CanBeNull] Action<ContainerBuilder> registerRuntimeParts = null)
      where TValue : class
    {
      var assemblies = assembliesProvider.GetAssemblies().ToList();
      // The session marked for the debugger type nearest to the given one wins (UWP's over .NET's over the base's).
      var sessionType = assemblies.SelectMany(DebuggerSession<TValue>.GetLoadableTypes)
        .Where(x => typeof(DebuggerSession<TValue>).IsAssignableFrom(x) && DebuggerSession<TValue>.IsComponentFor(x, debuggerType))
        .OrderByDescending(x => Depth(x.GetCustomAttribute<DebuggerSessionComponentAttribute>().DebuggerType))
        .FirstOrDefault() ?? throw new InvalidOperationException($"No session is marked for {debuggerType.Name}");

      var lifetimeDefinition = new LifetimeDefinition();
      var builder = new ContainerBuilder();
      builder.RegisterInstance(options);
      builder.Register(_ => lifetimeDefinition.Lifetime).As<Lifetime>();
      builder.RegisterInstance(JetBrains.Util.Logging.Logger.GetLogger(sessionType)).As<ILogger>();
      builder.RegisterType(sessionType).As(SessionServices(sessionType).ToArray()).SingleInstance()
        .PropertiesAutowired(new DebuggerSession<TValue>.InjectedPropertySelector(), allowCircularDependencies: true);
      DebuggerSession<TValue>.RegisterComponents(builder, debuggerType, assemblies);
      registerRuntimeParts?.Invoke(builder);
      var container = builder.Build();

      var session = (DebuggerSession<TValue>)container.Resolve(sessionType);
      session.Attach(container, options, lifetimeDefinition);
      return session;
    }

    private static IEnumerable<Type> SessionServices(Type sessionType)
    {
      for (var current = sessionType; current != null && current != typeof(object); current = current.BaseType)
        yield return current;
      foreach (var @interface in sessionType.GetInterfaces())
        yield return @interface;
    }

    private static int Depth([CanBeNull] Type type)
    {
      var depth = 0;
      for (var current = type; current != null; current = current.BaseType)
        depth++;
      return depth;
    }
  }
}
