// Stand-in for the vendor platform's JetBrains.DocumentManagers.Transactions namespace, which files
// import for the transaction helpers that the stand-in keeps beside the project model's
// transactions: this internal type only makes the namespace exist.
namespace JetBrains.DocumentManagers.Transactions
{
  internal static class NamespaceMarker
  {
  }
}
