// Stand-in for the vendor platform's code annotation attribute ContractAnnotationAttribute.
using System;

namespace JetBrains.Annotations
{
  /// <summary>
  /// Unlike the published attribute, which allows only methods as targets, this one allows any
  /// target.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
  public sealed class ContractAnnotationAttribute : Attribute
  {
    public ContractAnnotationAttribute(string contract) : this(contract, false) { }
    public ContractAnnotationAttribute(string contract, bool forceFullStates) { Contract = contract; ForceFullStates = forceFullStates; }
    public string Contract { get; }
    public bool ForceFullStates { get; }
  }
}
