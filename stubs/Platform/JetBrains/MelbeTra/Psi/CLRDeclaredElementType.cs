// Stand-in for the vendor platform's CLRDeclaredElementType: the kinds of the code elements of .NET
// languages.
namespace JetBrains.MelbeTra.Psi
{
  public sealed class CLRDeclaredElementType : DeclaredElementType
  {
    private CLRDeclaredElementType(string name) : base(name) { }

    /// <summary>
    /// Only eight kinds are declared in this stub, while the platform's type also has others, such
    /// as enums, delegates, events and namespaces.
    /// </summary>
    public static readonly CLRDeclaredElementType CLASS = new CLRDeclaredElementType("class");
    public static readonly CLRDeclaredElementType STRUCT = new CLRDeclaredElementType("struct");
    public static readonly CLRDeclaredElementType INTERFACE = new CLRDeclaredElementType("interface");
    public static readonly CLRDeclaredElementType METHOD = new CLRDeclaredElementType("method");
    public static readonly CLRDeclaredElementType CONSTRUCTOR = new CLRDeclaredElementType("constructor");
    public static readonly CLRDeclaredElementType PARAMETER = new CLRDeclaredElementType("parameter");
    public static readonly CLRDeclaredElementType PROPERTY = new CLRDeclaredElementType("property");
    public static readonly CLRDeclaredElementType FIELD = new CLRDeclaredElementType("field");
  }
}
