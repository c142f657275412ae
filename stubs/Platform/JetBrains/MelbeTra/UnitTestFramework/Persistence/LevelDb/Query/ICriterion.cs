// Stand-in for the vendor platform's ICriterion: whether a value is one that a query takes.

namespace JetBrains.MelbeTra.UnitTestFramework.Persistence.LevelDb.Query
{
  public interface ICriterion<in T>
  {
    bool Matches(T value);
  }
}
