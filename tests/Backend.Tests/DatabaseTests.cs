using System.Collections.Generic;
using System.IO;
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
}
