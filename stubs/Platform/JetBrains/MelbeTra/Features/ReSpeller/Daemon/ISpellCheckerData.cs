// Stand-in for the vendor platform's ISpellCheckerData: the words of a piece of text that the spell checker checks.

namespace JetBrains.MelbeTra.Features.ReSpeller.Daemon
{
  public interface ISpellCheckerData
  {
  }
}
