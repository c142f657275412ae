// Stand-in for the vendor platform's CLRDeclaredElementType: the kinds of the code elements of .NET
// languages.
namespace JetBrains.MelbeTra.Psi
{
  public sealed class CLRDeclaredElementType : DeclaredElementType
  {
    private CLRDeclaredElementType(string name) : base(name) { }

    public static readonly CLRDeclaredElementType CLASS = new CLRDeclaredElementType("class");
  }
}
