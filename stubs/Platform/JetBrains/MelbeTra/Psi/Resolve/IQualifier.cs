// Stand-in for the vendor platform's IQualifier: the qualifier of a reference.
namespace JetBrains.MelbeTra.Psi.Resolve
{
  public interface IQualifier
  {
    /// <summary>Whether the qualifier resolves to something whose members a reference can name.</summary>
    bool Resolved { get; }
  }
}
