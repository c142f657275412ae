// Stand-in for the vendor platform's ContainsContextConsumerAttribute: marks a class whose static
// methods consume the IDE's data context (the caret's range of a document).
using System;

namespace JetBrains.MelbeTra.Feature.Services.Contexts
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class ContainsContextConsumerAttribute : Attribute
  {
  }
}
