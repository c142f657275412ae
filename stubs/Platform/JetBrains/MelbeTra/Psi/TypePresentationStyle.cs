// Stand-in for the vendor platform's TypePresentationStyle: how a type is presented: how far its name is
// shortened and the text styles of its parts.
namespace JetBrains.MelbeTra.Psi
{
  public sealed record TypePresentationStyle
  {
    public static readonly TypePresentationStyle Default = new TypePresentationStyle();

    public TypeNameCompaction TypeNameCompaction { get; init; }
    public DeclaredElementPresenterTextStyles TextStyles { get; init; }
  }
}
