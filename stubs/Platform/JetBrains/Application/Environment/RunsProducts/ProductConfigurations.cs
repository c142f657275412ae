// Stand-in for the vendor platform's ProductConfigurations: which zones the running product has
// active, worked out from the host's zones and the zone activators of the loaded assemblies, and
// which classes of those assemblies may run under them.
//
// A zone interface brings the zones it requires (IRequire<Z>) and its base zones with it. An
// activator ([ZoneActivator]) counts once the zones it requires are active: it activates each
// IActivate<Z>, and each IActivateDynamic<Z> whose ActivatorEnabled() is true; IDeactivate<Z>
// and IDeactivateDynamic<Z> (when IsDeactivateActive() is true) keep Z inactive; the zone
// markers of an activator's namespace apply to it, but for the zones it activates itself. A class may
// run when the zones of its own [ZoneMarker] and those of the zone markers of its namespace and
// the namespaces above it are all active.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Components;

namespace JetBrains.Application.Environment.RunsProducts
{
  public sealed class ProductConfigurations
  {
    private readonly Dictionary<string, List<Type>> myNamespaceRequirements = new Dictionary<string, List<Type>>();
    private readonly HashSet<Type> myActive;

    public ProductConfigurations(IEnumerable<Assembly> assemblies, IEnumerable<Type> hostZones, Func<Type, object> createActivator)
    {
      Types = assemblies.Distinct().SelectMany(GetLoadableTypes).ToList();
      foreach (var marker in Types.Where(IsNamespaceMarker))
      {
        var ns = marker.Namespace ?? "";
        if (!myNamespaceRequirements.TryGetValue(ns, out var zones)) myNamespaceRequirements[ns] = zones = new List<Type>();
        zones.AddRange(GenericArguments(marker, typeof(IRequire<>)));
      }

      var activators = Types.Where(t => t.IsDefined(typeof(ZoneActivatorAttribute), false) && !t.IsAbstract).ToList();
      var hosts = hostZones.ToList();
      var applied = new Dictionary<Type, (List<Type> on, List<Type> off)>();
      myActive = Closure(hosts);
      while (true)
      {
        var ready = activators.Where(a => !applied.ContainsKey(a) && ActivatorZones(a).All(myActive.Contains)).ToList();
        if (ready.Count == 0) break;
        foreach (var activator in ready) applied[activator] = Apply(activator, createActivator);
        var off = new HashSet<Type>(applied.Values.SelectMany(v => v.off));
        var active = Closure(hosts.Concat(applied.Values.SelectMany(v => v.on)));
        active.ExceptWith(off);
        myActive.Clear();
        myActive.UnionWith(active);
      }
      RunningZones = myActive.OrderBy(z => z.FullName).Select(z => new RunningZone(z)).ToList();
    }

    public IReadOnlyList<Type> Types { get; }
    public IReadOnlyList<RunningZone> RunningZones { get; }

    public bool IsActive(Type zone) => myActive.Contains(zone);

    public IEnumerable<Type> RequiredZones(Type type)
    {
      var own = OwnZones(type).ToList();
      var ns = type.Namespace ?? "";
      while (true)
      {
        if (myNamespaceRequirements.TryGetValue(ns, out var zones)) own.AddRange(zones);
        if (ns.Length == 0) break;
        var dot = ns.LastIndexOf('.');
        ns = dot < 0 ? "" : ns.Substring(0, dot);
      }
      return own.Distinct();
    }

    private static IEnumerable<Type> OwnZones(Type type)
    {
      var markers = type.GetCustomAttributes<ZoneMarkerAttribute>(false).ToList();
      return markers.Count == 0 ? Enumerable.Empty<Type>() : markers.SelectMany(marker => marker.Zones).Concat(GenericArguments(type, typeof(IRequire<>)));
    }

    private IEnumerable<Type> ActivatorZones(Type activator) =>
      RequiredZones(activator).Except(GenericArguments(activator, typeof(IActivate<>)).Concat(GenericArguments(activator, typeof(IActivateDynamic<>))));

    public bool IsAllowed(Type type) => RequiredZones(type).All(myActive.Contains);

    /// <summary>
    /// The allowed types marked with one of the attributes, but those that another of them hides
    /// (IHideImplementation, or a component derived from it, which takes its place).
    /// </summary>
    public IEnumerable<Type> ComponentTypes(params Type[] attributeTypes)
    {
      var components = Types.Where(t => !t.IsAbstract && attributeTypes.Any(a => t.IsDefined(a, false)) && IsAllowed(t)).ToList();
      var hidden = new HashSet<Type>(components.SelectMany(c => GenericArguments(c, typeof(IHideImplementation<>))));
      hidden.UnionWith(components.Where(c => components.Any(d => d != c && c.IsAssignableFrom(d))));
      return components.Where(c => !hidden.Contains(c));
    }

    /// <summary>
    /// The protocol's top-level models (an RdExtBase with a (Lifetime, IProtocol) constructor) that
    /// the zones allow and that none of the given components extends: the shell creates them as
    /// components, bound to its protocol.
    /// </summary>
    public IEnumerable<Type> ProtocolModelTypes(IReadOnlyCollection<Type> components) =>
      Types.Where(t => typeof(JetBrains.Rd.Base.RdExtBase).IsAssignableFrom(t) && !t.IsAbstract && IsAllowed(t)
        && t.GetConstructor(new[] { typeof(JetBrains.Lifetimes.Lifetime), typeof(JetBrains.Rd.IProtocol) }) != null
        && !components.Any(t.IsAssignableFrom));

    private static (List<Type> on, List<Type> off) Apply(Type activatorType, Func<Type, object> createActivator)
    {
      object instance = null;
      bool Ask(Type zone, Type generic, string method)
      {
        instance ??= createActivator(activatorType);
        return (bool)generic.MakeGenericType(zone).GetMethod(method)!.Invoke(instance, null)!;
      }
      var on = GenericArguments(activatorType, typeof(IActivate<>))
        .Concat(GenericArguments(activatorType, typeof(IActivateDynamic<>)).Where(z => Ask(z, typeof(IActivateDynamic<>), "ActivatorEnabled")))
        .ToList();
      var off = GenericArguments(activatorType, typeof(IDeactivate<>))
        .Concat(GenericArguments(activatorType, typeof(IDeactivateDynamic<>)).Where(z => Ask(z, typeof(IDeactivateDynamic<>), "IsDeactivateActive")))
        .ToList();
      return (on, off);
    }

    private static HashSet<Type> Closure(IEnumerable<Type> zones)
    {
      var result = new HashSet<Type>();
      var queue = new Queue<Type>(zones);
      while (queue.Count > 0)
      {
        var zone = queue.Dequeue();
        if (!result.Add(zone)) continue;
        foreach (var required in GenericArguments(zone, typeof(IRequire<>))) queue.Enqueue(required);
        foreach (var baseZone in zone.GetInterfaces().Where(i => i != typeof(IZone) && typeof(IZone).IsAssignableFrom(i))) queue.Enqueue(baseZone);
      }
      return result;
    }

    private static bool IsNamespaceMarker(Type type) =>
      type.IsDefined(typeof(ZoneMarkerAttribute), false) && !type.IsInterface &&
      !type.IsDefined(typeof(ZoneActivatorAttribute), false) && !type.IsDefined(typeof(ComponentAttribute), false);

    private static IEnumerable<Type> GenericArguments(Type type, Type genericInterface) =>
      type.GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == genericInterface).Select(i => i.GetGenericArguments()[0]);

    private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
    {
      try
      {
        return assembly.GetTypes();
      }
      catch (ReflectionTypeLoadException e)
      {
        return e.Types.Where(t => t != null);
      }
    }
  }
}
