// Stand-in for the vendor platform's code annotation attribute AssertionConditionAttribute.
using System;

namespace JetBrains.Annotations
{
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
  public sealed class AssertionConditionAttribute : Attribute
  {
    public AssertionConditionAttribute(AssertionConditionType conditionType) { ConditionType = conditionType; }
    public AssertionConditionType ConditionType { get; }
  }
}
