// Stand-in for the vendor platform's RdExtReflectionBindableBase: a top-level model whose members
// (calls, signals) are made and bound by ReflectionSerializersFacade, and whose serializers are
// registered by hand. Both sides know it by its type's name.
using System;
using System.Collections.Generic;
using JetBrains.Rd.Base;

namespace JetBrains.Rd.Reflection
{
  public abstract class RdExtReflectionBindableBase : RdExtBase
  {
    protected override long SerializationHash => RdId.Nil.Mix(GetType().FullName).Value;
    protected override Action<ISerializers> Register => _ => { };

    internal void AddBindableChild(string name, object child) => BindableChildren.Add(new KeyValuePair<string, object>(name, child));
  }
}
