// Stand-in for the vendor platform's IQueryProjectSupport: tells which projects can hold tests.
namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest
{
  public interface IQueryProjectSupport
  {
  }
}
