// Stand-in for the vendor platform's UnitTestingMarshallerAttribute: marks a marshaller of the unit-test runner's state.
using System;

namespace JetBrains.MelbeTra.UnitTestFramework.Persistence.LevelDb.Marshalling
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class UnitTestingMarshallerAttribute : Attribute
  {
  }
}
