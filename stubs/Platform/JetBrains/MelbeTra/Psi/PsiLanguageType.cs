// Stand-in for the vendor platform's PsiLanguageType: a language of the code model, by name.
namespace JetBrains.MelbeTra.Psi
{
  public abstract class PsiLanguageType
  {
    protected PsiLanguageType(string name) { Name = name; }
    public string Name { get; }
    public virtual string PresentableName => Name;
    public override string ToString() => Name;
  }
}
