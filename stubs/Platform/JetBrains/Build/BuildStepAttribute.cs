// Stand-in for the vendor build system's BuildStepAttribute: marks a static method that the build
// system runs as a step, matching its parameters and out-parameters to other steps' artifacts.
using System;

namespace JetBrains.Build
{
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class BuildStepAttribute : Attribute
  {
  }
}
