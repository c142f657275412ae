// Stand-in for the vendor platform's ThreadSafeAttribute: marks a member that any thread may call.
using System;

namespace JetBrains.Annotations
{
  [AttributeUsage(AttributeTargets.All)]
  public sealed class ThreadSafeAttribute : Attribute
  {
  }
}
