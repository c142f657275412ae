// Stand-in for the vendor platform's ShellFeaturePartAttribute: a part of a feature of the shell,
// created as a shell component.
using JetBrains.Application.Parts;

namespace JetBrains.Application
{
  public sealed class ShellFeaturePartAttribute : ShellComponentAttribute
  {
    public ShellFeaturePartAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
