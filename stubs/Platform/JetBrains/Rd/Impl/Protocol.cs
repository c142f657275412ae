// Stand-in for the vendor platform's Protocol: ties a wire to the serializers, identities and
// scheduler that the models bound to it use.
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Rd.Impl
{
  public class Protocol : IProtocol
  {
    public Protocol(string name, ISerializers serializers, IIdentities identities, IScheduler scheduler, IWire wire, Lifetime lifetime)
    {
      Name = name;
      Serializers = serializers;
      Identities = identities;
      Scheduler = scheduler;
      Wire = wire;
      Lifetime = lifetime;
      SerializationContext = new SerializationCtx(this);
    }

    public string Name { get; }

    /// <summary>Whether models whose serialization hashes differ on the two sides fail; the stand-in protocol compares no hashes.</summary>
    public bool ThrowErrorOnOutOfSyncModels { get; set; } = true;

    /// <summary>Fires with the models found out of step with the other side's (never, as no hashes are compared).</summary>
    public JetBrains.Collections.Viewable.ISignal<JetBrains.Rd.Base.RdExtBase> OutOfSyncModels { get; } = new JetBrains.Collections.Viewable.Signal<JetBrains.Rd.Base.RdExtBase>();
    public ISerializers Serializers { get; }
    /// <summary>The extensions of the model as they are created, on this side or the other.</summary>
    public JetBrains.Collections.Viewable.ISignal<ExtCreationInfoEx> ExtCreated { get; } = new JetBrains.Collections.Viewable.Signal<ExtCreationInfoEx>();
    /// <summary>The bound entities by id.</summary>
    public RdEntitiesRegistrar RdEntitiesRegistrar { get; } = new RdEntitiesRegistrar();
    /// <summary>The root of the locations of the entities bound to this protocol.</summary>
    public JetBrains.Diagnostics.RName Location { get; } = JetBrains.Diagnostics.RName.Empty.Sub("", "");
    public IIdentities Identities { get; }
    public IScheduler Scheduler { get; }
    public IWire Wire { get; }
    public Lifetime Lifetime { get; }
    public IProtocol Proto => this;
    public SerializationCtx SerializationContext { get; }

    public override string ToString() => $"Protocol '{Name}'";
  }
}
