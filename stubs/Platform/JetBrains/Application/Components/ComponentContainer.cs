// Stand-in for the vendor platform's component container: holds given instances and component
// types, creates each component type once with its constructor's arguments (other components,
// the container's lifetime, a logger named after the component, the container itself,
// Optional<T> or IOptional<T>, ILazy<T> or Lazy<T> that creates the component when first asked, and
// IEnumerable<T>, T[] or a read-only list of every component of a type, also asked as an
// IImmutableEnumerable<T>), and on the termination
// of its lifetime disposes the components it created, the last created first. A nested container
// (a solution's) also hands out the components of its parent (the shell's). It keeps how long each
// component's constructor took, and logs each component it creates.
// A container chained to a parent looks up there what it does not hold itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Application.Components
{
  public class ComponentContainer : IComponentContainer, IContainerComposing
  {
    private IComponentContainer myParent;
    private readonly List<object> myInstances = new List<object>();
    private readonly List<Type> myTypes = new List<Type>();
    private readonly Dictionary<Type, object> myCreated = new Dictionary<Type, object>();
    private readonly HashSet<Type> myCreating = new HashSet<Type>();
    private readonly List<object> myCreationOrder = new List<object>();
    private readonly List<KeyValuePair<Type, TimeSpan>> myCreationDurations = new List<KeyValuePair<Type, TimeSpan>>();

    /// <summary>How long the constructor of each created component took (with the components it asked for).</summary>
    public IReadOnlyList<KeyValuePair<Type, TimeSpan>> CreationDurations
    {
      get { lock (myCreationOrder) return myCreationDurations.ToList(); }
    }

    public ComponentContainer(ComponentContainer parent, Lifetime lifetime, string id) : this(lifetime, id) { myParent = parent; }

    public ComponentContainer(Lifetime lifetime, string id, IInitializationStrategy initializationStrategy = null)
    {
      Lifetime = lifetime;
      Id = id;
      lifetime.OnTermination(() =>
      {
        for (var i = myCreationOrder.Count - 1; i >= 0; i--)
          (myCreationOrder[i] as IDisposable)?.Dispose();
      });
    }

    public Lifetime Lifetime { get; }
    public string Id { get; }

    public ComponentContainer Register(object instance)
    {
      myInstances.Add(instance);
      return this;
    }

    public ComponentContainer RegisterTypes(IEnumerable<Type> types)
    {
      myTypes.AddRange(types.Where(t => !myTypes.Contains(t)));
      return this;
    }

    /// <summary>Creates every registered component type that is not created yet.</summary>
    public void Compose()
    {
      foreach (var type in myTypes.ToList()) GetOrCreate(type);
    }

    public object GetComponent(Type type)
    {
      var candidates = Candidates(type).ToList();
      if (candidates.Count == 0 && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IImmutableEnumerable<>))
        return Argument(type, null, null);
      if (candidates.Count == 0 && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ILazy<>))
        return Activator.CreateInstance(typeof(LazyComponent<>).MakeGenericType(type.GetGenericArguments()), new Func<object>(() => GetComponent(type.GetGenericArguments()[0])));
      if (candidates.Count == 0 && type.IsInstanceOfType(this)) return this;
      if (candidates.Count == 0 && myParent != null) return myParent.GetComponent(type);
      if (candidates.Count == 0) throw new InvalidOperationException($"{Id}: no component of type {type.FullName}");
      if (candidates.Count > 1) throw new InvalidOperationException($"{Id}: several components of type {type.FullName}: {string.Join(", ", candidates.Select(c => c.ToString()))}");
      return Resolve(candidates[0]);
    }

    public T GetComponent<T>() => (T)GetComponent(typeof(T));

    /// <summary>Registers the component types of the catalog that carry the attribute and that the running zones allow.</summary>
    public ComponentContainer RegisterCatalog<TAttribute>(JetBrains.Application.Environment.ShellPartCatalogSet catalogSet,
      JetBrains.Application.Catalogs.Filtering.PartSelector selector) where TAttribute : ComponentAttribute =>
      RegisterTypes(catalogSet.Configurations.ComponentTypes(typeof(TAttribute)).Where(selector.Accepts));

    /// <summary>Registers every component type of the catalog that carries the attribute and that the running zones allow.</summary>
    public ComponentContainer RegisterCatalog<TAttribute>(JetBrains.Application.Environment.ShellPartCatalogSet catalogSet) where TAttribute : ComponentAttribute =>
      RegisterTypes(catalogSet.Configurations.ComponentTypes(typeof(TAttribute)));

    /// <summary>Registers a component type, created as the instantiation says (here: when composed).</summary>
    public ComponentContainer Register<T>(JetBrains.Application.Parts.Instantiation instantiation = default) => RegisterTypes(new[] { typeof(T) });

    /// <summary>Components that this container does not hold are looked up in the parent.</summary>
    public ComponentContainer ChainTo(IComponentContainer parent)
    {
      myParent = parent;
      return this;
    }

    public IContainerComposing ComposeAsync()
    {
      Compose();
      return this;
    }

    public System.Threading.Tasks.Task WhenContainerSyncComposed() => System.Threading.Tasks.Task.CompletedTask;
    public System.Threading.Tasks.Task WhenContainerAsyncComposed() => System.Threading.Tasks.Task.CompletedTask;

    public IEnumerable<object> GetComponents(Type type) =>
      Candidates(type).Select(Resolve).Concat(myParent?.GetComponents(type) ?? Enumerable.Empty<object>()).ToList();

    /// <summary>Creates an object of a type that is not a component, with its arguments from the container.</summary>
    public object CreateInstance(Type type)
    {
      var constructor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
        .OrderByDescending(c => c.IsPublic).ThenByDescending(c => c.GetParameters().Length).FirstOrDefault();
      if (constructor == null) throw new InvalidOperationException($"{Id}: {type.FullName} has no constructor");
      return Call(() => constructor.Invoke(Arguments(constructor, type)));
    }

    /// <summary>Calls a static method with its arguments from the container.</summary>
    public object Invoke(MethodInfo method) => Call(() => method.Invoke(null, Arguments(method, method.DeclaringType)));

    private IEnumerable<object> Candidates(Type type) =>
      myInstances.Where(type.IsInstanceOfType).Concat(myTypes.Where(type.IsAssignableFrom).Cast<object>());

    private object Resolve(object candidate) => candidate is Type type && myTypes.Contains(type) ? GetOrCreate(type) : candidate;

    private object GetOrCreate(Type type)
    {
      lock (myCreationOrder)
      {
        if (myCreated.TryGetValue(type, out var existing)) return existing;
        if (!myCreating.Add(type)) throw new InvalidOperationException($"{Id}: circular dependency through {type.FullName}");
        try
        {
          var stopwatch = System.Diagnostics.Stopwatch.StartNew();
          var component = CreateInstance(type);
          myCreationDurations.Add(new KeyValuePair<Type, TimeSpan>(type, stopwatch.Elapsed));
          myCreated[type] = component;
          myCreationOrder.Add(component);
          Logger.GetLogger<ComponentContainer>().Info($"{Id}: created {type.FullName}");
          return component;
        }
        finally
        {
          myCreating.Remove(type);
        }
      }
    }

    private object[] Arguments(MethodBase method, Type owner) =>
      method.GetParameters().Select(p => Argument(p, owner)).ToArray();

    private object Argument(ParameterInfo parameter, Type owner)
    {
      var type = parameter.ParameterType;
      if (type == typeof(Lifetime)) return Lifetime;
      if (type == typeof(ILogger)) return Logger.GetLogger(owner);
      if (type.IsInstanceOfType(this)) return this;
      if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Optional<>) || type.GetGenericTypeDefinition() == typeof(ComponentProcessing.IOptional<>)))
      {
        var itemType = type.GetGenericArguments()[0];
        var found = Candidates(itemType).Take(1).Select(Resolve).FirstOrDefault();
        return Activator.CreateInstance(typeof(Optional<>).MakeGenericType(itemType), found);
      }
      if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ILazy<>))
      {
        var itemType = type.GetGenericArguments()[0];
        return Activator.CreateInstance(typeof(LazyComponent<>).MakeGenericType(itemType), new Func<object>(() => Argument(itemType, parameter, owner)));
      }
      if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Lazy<>))
      {
        var itemType = type.GetGenericArguments()[0];
        return typeof(ComponentContainer).GetMethod(nameof(MakeLazy), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(itemType)
          .Invoke(null, new object[] { new Func<object>(() => Argument(itemType, parameter, owner)) });
      }
      if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(JetBrains.Application.Extensibility.Pluggable.DynamicSingleton.PluggableComponentProvider<,>))
        return CreateInstance(type);
      return Argument(type, parameter, owner);
    }

    private static Lazy<T> MakeLazy<T>(Func<object> create) => new Lazy<T>(() => (T)create());

    private object Argument(Type type, ParameterInfo parameter, Type owner)
    {
      var collectionItem = type.IsArray ? type.GetElementType()
        : type.IsGenericType && ourListTypes.Contains(type.GetGenericTypeDefinition()) ? type.GetGenericArguments()[0] : null;
      if (collectionItem != null)
      {
        var items = GetComponents(collectionItem).ToList();
        var array = Array.CreateInstance(collectionItem, items.Count);
        for (var i = 0; i < items.Count; i++) array.SetValue(items[i], i);
        return type.IsAssignableFrom(array.GetType()) ? array : Activator.CreateInstance(typeof(ComponentList<>).MakeGenericType(collectionItem), array);
      }
      if (Candidates(type).Any() || myParent?.GetComponents(type).Any() == true) return GetComponent(type);
      if (parameter.HasDefaultValue) return parameter.DefaultValue;
      if (parameter.GetCustomAttributes().Any(a => a.GetType().Name == "CanBeNullAttribute")) return null;
      throw new InvalidOperationException($"{Id}: cannot create {owner.FullName}: no component for parameter '{parameter.Name}' of type {type.FullName}");
    }

    private static readonly Type[] ourListTypes =
      { typeof(IEnumerable<>), typeof(IReadOnlyList<>), typeof(JetBrains.Util.IJetReadonlyList<>), typeof(JetBrains.Util.IReadyImmutableList<>), typeof(IImmutableEnumerable<>) };

    private sealed class ComponentList<T> : List<T>, JetBrains.Util.IJetReadonlyList<T>, JetBrains.Util.IReadyImmutableList<T>, IImmutableEnumerable<T>
    {
      public ComponentList(T[] items) : base(items) { }
    }

    private sealed class LazyComponent<T> : ILazy<T>
    {
      private readonly Lazy<T> myLazy;
      public LazyComponent(Func<object> create) { myLazy = new Lazy<T>(() => (T)create()); }
      public T Value => myLazy.Value;
      public System.Threading.Tasks.Task<T> GetValueAsync(Lifetime lifetime, JetBrains.Util.Threading.Tasks.TaskPriority priority = default) =>
        System.Threading.Tasks.Task.FromResult(myLazy.Value);
    }

    private static object Call(Func<object> call)
    {
      try
      {
        return call();
      }
      catch (TargetInvocationException e) when (e.InnerException != null)
      {
        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        throw;
      }
    }
  }
}
