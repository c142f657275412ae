using System.Collections.Generic;
using System.IO;
using System.Reflection;
using JetBrains.Collections.Viewable;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

public class DatabaseTests
{
  // The IDE's database support has the backend split a connection string into its keys and values
  // (a malformed one fails with the reason) and join keys and values into one, quoting a value that
  // needs it.
  [Fact]
  public void SplitsAndJoinsConnectionStrings()
  {
    var (parsed, malformed, joined) = BackendTests.WithOpenSolution(Directory.CreateTempSubdirectory("solution").FullName, (solution, scheduler) =>
    {
      var model = solution.GetDatabaseModel();
      var parse = (IRdCall<string, ParseConnectionStringResult>)model.ParseConnectionString;
      return (ProjectTemplatesTests.Call(scheduler, parse, "Server=db;Database=Shop;User Id=me"), ProjectTemplatesTests.Call(scheduler, parse, "Server"),
        ProjectTemplatesTests.Call(scheduler, (IRdCall<List<RdConnectionStringKeyValuePair>, ConstructConnectionStringResult>)model.ConstructConnectionString,
          new List<RdConnectionStringKeyValuePair> { new("Server", "db"), new("Password", "a;b") }));
    });
    Assert.Equal(new[] { new RdConnectionStringKeyValuePair("server", "db"), new("database", "Shop"), new("user id", "me") }, ((ParseConnectionStringSuccess)parsed).Pairs);
    Assert.StartsWith("Format of the initialization string", ((ParseConnectionStringFailure)malformed).Message);
    Assert.Equal("Server=db;Password=\"a;b\"", ((ConstructConnectionStringSuccess)joined).ConnectionString);
  }

  // The IDE asks for the SQL-project worker; on a machine without the SQL tools (no Visual Studio
  // installation, no location set) the backend tells it that the worker's startup place is not found.
  [Fact]
  public void TellsTheIdeWhenTheSqlProjectWorkersStartupPlaceIsNotFound()
  {
    var result = BackendTests.WithOpenSolution(Directory.CreateTempSubdirectory("solution").FullName, (solution, scheduler) =>
    {
      SqlProjWorkerInitializationResult initialized = null;
      scheduler.Queue(() =>
      {
        var model = solution.GetDatabaseModel();
        // In this copy of the model only the backend's side may fire it, so its field is advised.
        var initialize = (ISource<SqlProjWorkerInitializationResult>)typeof(DatabaseModel).GetField("_Initialize", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(model);
        initialize.Advise(JetBrains.Lifetimes.Lifetime.Eternal, value => initialized = value);
        model.StartWorker.Value = true;
      });
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => initialized == null, System.TimeSpan.FromMinutes(1));
      return initialized;
    });
    Assert.Equal(WorkerInitializationFailureReason.StartupPlaceNotFound, ((SqlProjWorkerInitializationFailed)result).Reason);
  }
}
