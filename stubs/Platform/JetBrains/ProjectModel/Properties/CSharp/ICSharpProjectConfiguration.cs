// Stand-in for the vendor platform's ICSharpProjectConfiguration: the configuration of a C# project.
using JetBrains.ProjectModel.Properties.Managed;

namespace JetBrains.ProjectModel.Properties.CSharp
{
  public interface ICSharpProjectConfiguration : IManagedProjectConfiguration
  {
    /// <summary>Whether the build writes debug symbols (its DebugSymbols property).</summary>
    bool DebugSymbols { get; }
  }
}
