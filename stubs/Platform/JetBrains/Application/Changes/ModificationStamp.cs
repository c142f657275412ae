// Stand-in for the vendor platform's ModificationStamp: which version of a text a document holds.
namespace JetBrains.Application.Changes
{
  public readonly record struct ModificationStamp(long Value);
}
