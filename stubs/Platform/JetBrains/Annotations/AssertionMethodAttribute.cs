// Stand-in for the vendor platform's code annotation attribute AssertionMethodAttribute.
using System;

namespace JetBrains.Annotations
{
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
  public sealed class AssertionMethodAttribute : Attribute
  {

  }
}
