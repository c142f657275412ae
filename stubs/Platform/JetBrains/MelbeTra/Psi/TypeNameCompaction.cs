// Stand-in for the vendor platform's TypeNameCompaction: how far the names of types are shortened (0: not at all).
namespace JetBrains.MelbeTra.Psi
{
  public readonly record struct TypeNameCompaction(int Level);
}
