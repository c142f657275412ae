// Stand-in for the vendor IDE's code model: what carries attribute instances (a declared element, a class).
using System.Collections.Generic;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.MelbeTra.Psi
{
  public interface IAttributesSet
  {
    IList<IAttributeInstance> GetAttributeInstances(IClrTypeName clrName, AttributesSource attributesSource);
  }
}
