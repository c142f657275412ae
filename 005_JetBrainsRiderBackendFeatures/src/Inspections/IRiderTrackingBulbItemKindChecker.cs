/*
 * Tells whether a declared element type counts as a type, method or parameter.
 */
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.Inspections;

public interface IRiderTrackingBulbItemKindChecker {
  bool IsType(DeclaredElementType type);
  bool IsMethod(DeclaredElementType type);
  bool IsParameter(DeclaredElementType type);
}
