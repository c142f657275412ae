// Stand-in for the vendor platform's IUnitTestElement: a test, or a group of tests such as a
// class, that the unit-test runner found.
namespace JetBrains.MelbeTra.UnitTestFramework.Elements
{
  public interface IUnitTestElement
  {
    string NaturalId { get; }
    string ShortName { get; }
  }
}
