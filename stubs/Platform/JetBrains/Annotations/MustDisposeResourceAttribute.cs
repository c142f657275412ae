// Stand-in for the vendor platform's code annotation attribute MustDisposeResourceAttribute.
using System;

namespace JetBrains.Annotations
{
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
  public sealed class MustDisposeResourceAttribute : Attribute
  {
    public MustDisposeResourceAttribute() { }
    public MustDisposeResourceAttribute(bool value) { Value = value; }
    public bool Value { get; }
  }
}
