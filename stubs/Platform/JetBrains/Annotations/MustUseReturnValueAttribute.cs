// Stand-in for the vendor platform's code annotation attribute MustUseReturnValueAttribute.
using System;

namespace JetBrains.Annotations
{
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
  public sealed class MustUseReturnValueAttribute : Attribute
  {
    public MustUseReturnValueAttribute() { }
    public MustUseReturnValueAttribute(string justification) { Justification = justification; }
    public string Justification { get; }
  }
}
