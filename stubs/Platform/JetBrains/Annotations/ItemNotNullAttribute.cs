// Stand-in for the vendor platform's code annotation attribute ItemNotNullAttribute.
using System;

namespace JetBrains.Annotations
{
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
  public sealed class ItemNotNullAttribute : Attribute
  {

  }
}
