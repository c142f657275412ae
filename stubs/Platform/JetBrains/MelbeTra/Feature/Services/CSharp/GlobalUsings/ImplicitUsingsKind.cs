// Stand-in for the vendor platform's ImplicitUsingsKind: whether a C# project imports its SDK's namespaces implicitly.
namespace JetBrains.MelbeTra.Feature.Services.CSharp.GlobalUsings
{
  public enum ImplicitUsingsKind
  {
    Disable,
    Enable
  }
}
