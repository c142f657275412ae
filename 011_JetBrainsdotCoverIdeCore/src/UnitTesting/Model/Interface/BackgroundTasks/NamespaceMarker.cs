// The namespace of the background tasks of unit-test coverage, which the IDE plug-in imports
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.BackgroundTasks
{
  internal static class NamespaceMarker
  {
  }
}
