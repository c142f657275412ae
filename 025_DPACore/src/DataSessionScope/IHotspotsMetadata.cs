/*
 * Returns metadata strings for a call tree id and a method index.
 */
namespace DPA.Core.DataSessionScope;

public interface IHotspotsMetadata
{
  string GetStackTraceMetadata(int treeId);
  string GetMethodMetadata(int methodIndex);
}
