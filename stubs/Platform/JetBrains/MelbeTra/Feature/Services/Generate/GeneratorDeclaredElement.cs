// Stand-in for the vendor platform's GeneratorDeclaredElement: a declared element offered for generation,
// grouped under the type that contains it.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Generate
{
  public class GeneratorDeclaredElement : IGeneratorElement
  {
    public GeneratorDeclaredElement(IDeclaredElement declaredElement) { DeclaredElement = declaredElement; }

    public IDeclaredElement DeclaredElement { get; }

    public virtual object GetGroupingObject() => (DeclaredElement as IClrDeclaredElement)?.GetContainingType();
  }
}
