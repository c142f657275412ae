// Stand-in for the vendor platform's IParametersOwner: a declared element with parameters and a return type (a method, a constructor...).
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi
{
  public interface IParametersOwner : IClrDeclaredElement
  {
    IList<IParameter> Parameters { get; }
    IType ReturnType { get; }
  }
}
