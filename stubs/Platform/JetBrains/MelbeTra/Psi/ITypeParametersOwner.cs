// Stand-in for the vendor platform's ITypeParametersOwner: a generic type or method.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi
{
  public interface ITypeParametersOwner : IDeclaredElement
  {
    IList<ITypeParameter> TypeParameters { get; }
  }
}
