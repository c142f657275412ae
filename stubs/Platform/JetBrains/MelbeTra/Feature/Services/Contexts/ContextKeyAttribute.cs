// Stand-in for the vendor platform's ContextKeyAttribute: names the key of the data context whose
// value a consumer's parameter takes.
using System;

namespace JetBrains.MelbeTra.Feature.Services.Contexts
{
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class ContextKeyAttribute : Attribute
  {
    public ContextKeyAttribute(Type keyType) { KeyType = keyType; }

    public Type KeyType { get; }
  }
}
