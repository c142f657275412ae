// Stand-in for the vendor platform's ShellComponentAttribute: a component of the shell, created
// once when the shell starts and terminated with it.
using JetBrains.Application.Parts;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;

namespace JetBrains.Application
{
  public class ShellComponentAttribute : ComponentAttribute
  {
    public ShellComponentAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
