// Stand-in for the vendor platform's PublicStaticIntMainAttribute: marks the static method that
// the host calls once the shell's components exist; its parameters are taken from the container
// and its result is the process's exit code.
using System;

namespace JetBrains.Application.Environment
{
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class PublicStaticIntMainAttribute : Attribute
  {
  }
}
