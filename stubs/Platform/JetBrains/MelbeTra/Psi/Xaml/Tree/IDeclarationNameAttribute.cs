// Stand-in for the vendor platform's IDeclarationNameAttribute: a XAML attribute that names what it declares (x:Name).

namespace JetBrains.MelbeTra.Psi.Xaml.Tree
{
  public interface IDeclarationNameAttribute : IXamlAttribute
  {
  }
}
