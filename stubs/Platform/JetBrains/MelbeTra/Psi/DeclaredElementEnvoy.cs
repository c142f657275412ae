// Stand-in for the vendor platform's DeclaredElementEnvoy: holds an element of the code model while it
// stays valid, with its name.
namespace JetBrains.MelbeTra.Psi
{
  public sealed class DeclaredElementEnvoy<T> : IDeclaredElementEnvoy where T : class, IDeclaredElement
  {
    private readonly T myElement;

    public DeclaredElementEnvoy(T element) { myElement = element; Text = element.ShortName; }

    public string Text { get; }

    public IDeclaredElement GetValidDeclaredElement() => myElement.IsValid() ? myElement : null;
  }
}
