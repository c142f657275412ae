// Stand-in for the vendor platform's PreProcessingDirective: a conditional-compilation symbol that a module defines.
namespace JetBrains.MelbeTra.Psi.CSharp
{
  public class PreProcessingDirective
  {
    public PreProcessingDirective(string name)
    {
      Name = name;
    }

    public string Name { get; }
  }
}
