// Stand-in for the vendor IDE's code model: a declared element that carries attributes.
using System.Collections.Generic;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.MelbeTra.Psi
{
  public interface IAttributesOwner : IDeclaredElement, IAttributesSet
  {
    /// <summary>The instances of all the element's attributes.</summary>
    IList<IAttributeInstance> GetAttributeInstances(AttributesSource attributesSource);
  }
}
