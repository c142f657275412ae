// Stand-in for the vendor platform's helpers of the code model's transactions.
namespace JetBrains.MelbeTra.Psi.Transactions
{
  public static class PsiTransactionsEx
  {
    /// <summary>Runs the change in a transaction under the name; true when the change said so and the transaction committed.</summary>
    public static bool ExecuteConditionally(this IPsiServices services, System.Func<bool> change, string commandName)
    {
      var result = false;
      var transaction = services.Transactions.Execute(commandName, () => result = change());
      return transaction.Succeded && result;
    }
  }
}
