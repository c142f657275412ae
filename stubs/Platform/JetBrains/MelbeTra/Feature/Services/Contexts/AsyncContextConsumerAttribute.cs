// Stand-in for the vendor platform's AsyncContextConsumerAttribute: marks a static method that takes
// values of the data context and gives back the action to run off the primary thread (or null).
using System;

namespace JetBrains.MelbeTra.Feature.Services.Contexts
{
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class AsyncContextConsumerAttribute : Attribute
  {
  }
}
