/*
 * Declares an empty metadata model class that has only a parameterless constructor.
 */
using DPA.Core.Model.Session;

namespace DPA.Core.Model.Metadata;

public class RuntimeMetadataModel
{
    public RuntimeMetadataModel()
    {
    }
}
