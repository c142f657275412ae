// Stand-in for the vendor platform's code annotation enum AssertionConditionType.
namespace JetBrains.Annotations
{
  public enum AssertionConditionType
  {
    IS_TRUE = 0,
    IS_FALSE = 1,
    IS_NULL = 2,
    IS_NOT_NULL = 3,
  }
}
