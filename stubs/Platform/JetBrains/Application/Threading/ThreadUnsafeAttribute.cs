// Stand-in for the vendor platform's ThreadUnsafeAttribute: marks a member that its callers must guard.
using System;

namespace JetBrains.Application.Threading
{
  [AttributeUsage(AttributeTargets.All)]
  public sealed class ThreadUnsafeAttribute : Attribute
  {
  }
}
