// Stand-in for the vendor platform's CodeFormatProfile: how far a formatting goes.
namespace JetBrains.MelbeTra.Psi.CodeStyle
{
  public enum CodeFormatProfile
  {
    DEFAULT
  }
}
