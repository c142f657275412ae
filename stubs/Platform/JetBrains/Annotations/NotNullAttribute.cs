// Stand-in for the vendor platform's code annotation attribute NotNullAttribute.
using System;

namespace JetBrains.Annotations
{
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
  public sealed class NotNullAttribute : Attribute
  {

  }
}
