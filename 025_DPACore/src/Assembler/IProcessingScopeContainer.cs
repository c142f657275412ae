using System.Threading.Tasks;
using DPA.Core.Model;

// MelbeTra disable once CheckNamespace
namespace DPA.Core.Assembler;

/// <summary>
/// Container for managing and caching ProcessingScope instances by build configuration
/// </summary>
public interface IProcessingScopeContainer
{
  /// <summary>
  /// Attempts to retrieve an existing processing scope for the specified build configuration
  /// </summary>
  /// <param name="buildConfigurationInfo">The build configuration information to look up</param>
  /// <param name="processingScope">When this method returns, contains the processing scope if found; otherwise, null</param>
  /// <returns>true if the processing scope exists for the specified configuration; otherwise, false</returns>
  bool TryGetProcessingScope(BuildConfigurationInfo buildConfigurationInfo, out IProcessingScope processingScope);

  /// <summary>
  /// Gets an existing processing scope or creates a new one for the specified build configuration
  /// </summary>
  /// <param name="buildConfigurationInfo">The build configuration information for which to get or create a processing scope</param>
  /// <returns>A task that represents the asynchronous operation, returning the processing scope for the specified configuration</returns>
  Task<ProcessingScope> GetOrCreateProcessingScopeImpl(BuildConfigurationInfo buildConfigurationInfo);
}
