// Stand-in for the vendor platform's EnvironmentComponentAttribute: a component of the hosting
// environment, created with the shell's components.
using JetBrains.Application.Parts;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;

namespace JetBrains.Application.Environment
{
  public sealed class EnvironmentComponentAttribute : ComponentAttribute
  {
    public EnvironmentComponentAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
