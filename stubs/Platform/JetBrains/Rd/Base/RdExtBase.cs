// Stand-in for the vendor platform's RdExtBase: a model that both sides bind under the same
// name. When bound, it registers its types' serializers and tells the other side; it is
// Connected once the other side's model has said the same.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Serialization;

namespace JetBrains.Rd.Base
{
  public abstract class RdExtBase : RdReactiveBase
  {
    private static readonly ILog ourLog = Log.GetLog<RdExtBase>();

    public IViewableProperty<bool> Connected { get; } = new ViewableProperty<bool>(false);

    protected abstract long SerializationHash { get; }
    protected abstract Action<ISerializers> Register { get; }

    protected override void Init(Lifetime lifetime)
    {
      Proto.Serializers.RegisterToplevelOnce(GetType(), Register);
      base.Init(lifetime);
      lifetime.OnTermination(() => Connected.Value = false);
      var hash = SerializationHash;
      SendMessage(writer => writer.Write(hash));
    }

    public override void OnWireReceived(UnsafeReader reader)
    {
      var hash = reader.ReadLong();
      if (hash != SerializationHash)
      {
        ourLog.Error($"{GetType().Name}: the other side's model differs (serialization hash {hash}, ours {SerializationHash})");
      }
      Connected.Value = true;
    }
  }
}
