// Stand-in for the vendor platform's ThreadSafeAttribute: marks a member that any thread may call.
using System;

namespace JetBrains.Application.Threading
{
  [AttributeUsage(AttributeTargets.All)]
  public sealed class ThreadSafeAttribute : Attribute
  {
  }
}
