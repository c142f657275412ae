/*
 * Declares one lookup that maps a requested Type to an untyped object.
 */
using System;

namespace Microsoft.VisualStudio.ComponentModelHost {
    public interface IComponentModel {
        object GetService(Type type);
    }
}
