// Stand-in for the vendor platform's RdBindableBase: an entity with named bindable children and
// extensions. Identifying it gives each child the id mixed from this id and the child's name;
// binding it binds the children. A child that the entity makes itself rather than reads with it (as
// a base class's properties) gets at binding the id mixed from its name, the one that identifying
// gives it on the other side. An extension, created on first request by its name, is bound with the
// entity as its children are.
using System;
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.Rd.Util;

namespace JetBrains.Rd.Base
{
  public abstract class RdBindableBase : IRdBindable
  {
    public RdId RdId { get; set; }
    public string Name { get; private set; }
    public IRdDynamic Parent { get; private set; }
    public bool IsBound => Parent != null;
    /// <summary>True while the entity is bound.</summary>
    public JetBrains.Collections.Viewable.IViewableProperty<bool> IsBoundProperty { get; } = new JetBrains.Collections.Viewable.ViewableProperty<bool>(false);
    public IProtocol Proto => Parent?.Proto;
    public SerializationCtx SerializationContext => Parent?.SerializationContext ?? default;
    public Lifetime BindLifetime { get; private set; } = Lifetime.Terminated;
    /// <summary>Where the entity stands under its protocol's root; null while it is not bound.</summary>
    public JetBrains.Diagnostics.RName Location { get; private set; }

    protected List<KeyValuePair<string, object>> BindableChildren { get; } = new List<KeyValuePair<string, object>>();
    private readonly Dictionary<string, object> myExtensions = new Dictionary<string, object>();
    private IIdentities myIdentities;

    /// <summary>The extension of the name, created by the factory when it is first asked for.</summary>
    public T GetOrCreateExtension<T>(string name, Func<T> create) where T : class
    {
      lock (myExtensions)
      {
        if (myExtensions.TryGetValue(name, out var existing)) return (T)existing;
        var extension = create();
        myExtensions[name] = extension;
        var identities = myIdentities ?? Proto?.Identities;
        if (extension is IRdBindable bindable && identities != null)
        {
          bindable.Identify(identities, RdId.Mix("." + name));
          if (IsBound)
          {
            bindable.Bind(BindLifetime, this, name);
            OnExtensionCreated(extension);
          }
        }
        return extension;
      }
    }

    public virtual void Identify(IIdentities identities, RdId id)
    {
      RdId = id;
      myIdentities = identities;
      foreach (var child in BindableChildren)
      {
        if (child.Value is IRdBindable bindable) bindable.Identify(identities, id.Mix("." + child.Key));
        else if (child.Value is System.Collections.Generic.IEnumerable<IRdBindable> list)
        {
          var index = 0;
          foreach (var item in list) item?.Identify(identities, id.Mix("." + child.Key + "[" + index++ + "]"));
        }
      }
      lock (myExtensions)
        foreach (var extension in myExtensions)
          if (extension.Value is IRdBindable bindable) bindable.Identify(identities, id.Mix("." + extension.Key));
    }

    public virtual void Bind(Lifetime lifetime, IRdDynamic parent, string name)
    {
      if (Parent != null) throw new InvalidOperationException($"{this} is already bound to {Parent}");
      if (RdId.IsNil) throw new InvalidOperationException($"{GetType().Name} '{name}' has no id");
      Parent = parent;
      Name = name;
      BindLifetime = lifetime;
      Location = ((parent as RdBindableBase)?.Location ?? (parent as JetBrains.Rd.Impl.Protocol)?.Location)?.Sub(name, ".");
      (Proto as JetBrains.Rd.Impl.Protocol)?.RdEntitiesRegistrar.Register(lifetime, RdId, this);
      lifetime.OnTermination(() =>
      {
        Parent = null;
        BindLifetime = Lifetime.Terminated;
        IsBoundProperty.Value = false;
      });
      Init(lifetime);
      IsBoundProperty.Value = true;
    }

    protected virtual void Init(Lifetime lifetime)
    {
      foreach (var child in BindableChildren)
      {
        if (child.Value is IRdBindable bindable)
        {
          if (bindable.RdId.IsNil && Proto != null) bindable.Identify(Proto.Identities, RdId.Mix("." + child.Key));
          bindable.Bind(lifetime, this, child.Key);
        }
        else if (child.Value is System.Collections.Generic.IEnumerable<IRdBindable> list)
        {
          var index = 0;
          foreach (var item in list) item?.Bind(lifetime, this, child.Key + "[" + index++ + "]");
        }
      }
      lock (myExtensions)
        foreach (var extension in myExtensions)
          if (extension.Value is IRdBindable bindable)
          {
            if (bindable.RdId.IsNil) bindable.Identify(Proto.Identities, RdId.Mix("." + extension.Key));
            bindable.Bind(lifetime, this, extension.Key);
            OnExtensionCreated(extension.Value);
          }
    }

    /// <summary>Tells the protocol that this side has made an extension of the model, once it is bound.</summary>
    private void OnExtensionCreated(object extension)
    {
      if (extension is RdExtBase ext && Proto is JetBrains.Rd.Impl.Protocol protocol)
        protocol.ExtCreated.Fire(new ExtCreationInfoEx(new ExtCreationInfo(ext.Location, RdId, 0, ext), true));
    }

    protected void BindTopLevel(Lifetime lifetime, IProtocol protocol, string name) => Bind(lifetime, protocol, name);

    public IProtocol GetProtoOrThrow() => Proto ?? throw new InvalidOperationException($"{this} is not bound to a protocol");

    public virtual void Print(PrettyPrinter printer) => printer.Print(GetType().Name);

    public override string ToString() => $"{GetType().Name} '{Name}' ({RdId})";
  }
}
