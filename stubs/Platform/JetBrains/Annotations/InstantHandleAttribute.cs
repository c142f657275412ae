// Stand-in for the vendor platform's code annotation attribute InstantHandleAttribute.
using System;

namespace JetBrains.Annotations
{
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
  public sealed class InstantHandleAttribute : Attribute
  {

  }
}
