/*
 * Declares a project whose Services property leads on to its property provider.
 */
namespace Microsoft.VisualStudio.ProjectSystem {
    public interface ConfiguredProject {
        ConfiguredProjectServices Services { get; }
    }
}
