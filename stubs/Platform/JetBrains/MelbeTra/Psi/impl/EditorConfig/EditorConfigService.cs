// Stand-in for the vendor platform's EditorConfigService: the kind of the editor configuration files
// whose settings layers it reads.
namespace JetBrains.MelbeTra.Psi.impl.EditorConfig
{
  [JetBrains.Application.ShellComponent]
  public class EditorConfigService
  {
    /// <summary>The EditorConfig properties that converters of the languages define (none here: the stand-in code model has no language's converters).</summary>
    public System.Collections.Generic.IEnumerable<string> GetPropertyNamesDefinedViaConverter() => System.Array.Empty<string>();
  }
}
