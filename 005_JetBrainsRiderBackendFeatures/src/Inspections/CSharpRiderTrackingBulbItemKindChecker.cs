/*
 * Sorts C# declared element kinds into three groups (types, methods and parameters) for tracking
 * bulb items, each by a fixed list of kinds.
 */
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.Inspections
{
    [SolutionComponent]
    internal class CSharpRiderTrackingBulbItemKindChecker : IRiderTrackingBulbItemKindChecker
    {
        public bool IsType(DeclaredElementType type)
        {
            return type == CLRDeclaredElementType.CLASS ||
                   type == CLRDeclaredElementType.STRUCT ||
                   type == CLRDeclaredElementType.INTERFACE;
        }

        public bool IsMethod(DeclaredElementType type)
        {
            // Constructors count as methods here.
            return type == CLRDeclaredElementType.METHOD ||
                   type == CLRDeclaredElementType.CONSTRUCTOR;
        }

        public bool IsParameter(DeclaredElementType type)
        {
            // Properties and fields fall in the parameter group too; any kind not listed in these
            // three checks, such as an event, makes all three return false.
            return type == CLRDeclaredElementType.PARAMETER ||
                   type == CLRDeclaredElementType.PROPERTY ||
                   type == CLRDeclaredElementType.FIELD;
        }
    }
}
