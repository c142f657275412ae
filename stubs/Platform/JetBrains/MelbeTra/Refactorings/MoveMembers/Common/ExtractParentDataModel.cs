// Stand-in for the vendor platform's model of extracting members of a type to a new interface or base class.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Refactorings.MoveMembers.Common
{
  public class ExtractParentDataModel
  {
    public ExtractParentDataModel(ITypeElement typeElement, IList<IMemberInfoBase> members)
    {
      TypeElement = typeElement;
      Members = members;
    }

    /// <summary>The type whose members are extracted.</summary>
    public ITypeElement TypeElement { get; }
    /// <summary>The new type's name.</summary>
    public string ClassName { get; set; }
    public IList<IMemberInfoBase> Members { get; }
    /// <summary>The new type, once it is made.</summary>
    public ITypeElement TargetType { get; set; }
  }
}
