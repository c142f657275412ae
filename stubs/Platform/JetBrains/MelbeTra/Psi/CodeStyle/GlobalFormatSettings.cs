// Stand-in for the vendor platform's GlobalFormatSettings: a language's tab stop and indent size.
namespace JetBrains.MelbeTra.Psi.CodeStyle
{
  public class GlobalFormatSettings
  {
    public GlobalFormatSettings(int tabStop, int identationSize)
    {
      TabStop = tabStop;
      IndentationSize = identationSize;
    }

    public int TabStop { get; }
    public int IndentationSize { get; }
  }
}
