using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

public class ProjectTemplatesTests
{
  // Runs the IDE's call, with the backend's work (its main thread is this test's) done meanwhile.
  internal static TRes Call<TReq, TRes>(IScheduler scheduler, IRdCall<TReq, TRes> call, TReq request)
  {
    IRdTask<TRes> task = null;
    scheduler.Queue(() => task = call.Start(request));
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => task == null || !task.Result.HasValue, TimeSpan.FromMinutes(2));
    return task.Result.Value.Result;
  }

  // Writes a template of a console project to a folder of templates: its name comes from the
  // project's name, and a parameter replaces the greeting of its program.
  internal static string WriteTemplate()
  {
    var templates = Directory.CreateTempSubdirectory("templates").FullName;
    var template = Path.Combine(templates, "Greeting");
    Directory.CreateDirectory(Path.Combine(template, ".template.config"));
    File.WriteAllText(Path.Combine(template, ".template.config", "template.json"), """
      {
        "$schema": "http://json.schemastore.org/template",
        "author": "Tests",
        "classifications": [ "Console" ],
        "identity": "Tests.Greeting.CSharp",
        "name": "Greeting console",
        "shortName": "greeting",
        "sourceName": "Greeting",
        "tags": { "language": "C#", "type": "project" },
        "symbols": { "Greeting": { "type": "parameter", "datatype": "text", "defaultValue": "Hello", "replaces": "GREETING" } },
        "primaryOutputs": [ { "path": "Greeting.csproj" }, { "path": "Program.cs" } ]
      }
      """);
    File.WriteAllText(Path.Combine(template, "Greeting.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><OutputType>Exe</OutputType><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    File.WriteAllText(Path.Combine(template, "Program.cs"), "System.Console.WriteLine(\"GREETING\");");
    return templates;
  }

  // The IDE's dialog of new projects adds a folder of templates: the backend lists its template, and
  // expanding it into a folder writes the project under the chosen name with the given greeting;
  // a solution file of the new project is written when the IDE asks for one.
  [Fact]
  public void ExpandsATemplateOfAFolderIntoANewProject()
  {
    var templates = WriteTemplate();
    var output = Path.Combine(Directory.CreateTempSubdirectory("expanded").FullName, "Hi");
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var model = new ProjectTemplatesModel(lifetime, protocol);
    BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    var session = new RdProjectTemplateSession(new List<RdProjectTemplateSource> { new RdProjectTemplateSource(templates) }, true, false);
    scheduler.Queue(() => model.Session.Value = session);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !scheduler.OnIde(() => session.Templates.HasValue), TimeSpan.FromMinutes(2));
    Assert.True(scheduler.OnIde(() => session.Templates.HasValue), "the backend listed no templates");

    var template = scheduler.OnIde(() => session.Templates.Value).SelectMany(platform => platform.Categories).Select(category => category.Content)
      .OfType<RdProjectTemplateList>().SelectMany(list => list.Templates).Single(t => t.Id == "Tests.Greeting.CSharp");
    var result = Call(scheduler, session.ExpandProjectTemplate, new RdExpandProjectTemplateCommand(template.Id, template.Sdk, "Hi", output,
      new List<RdTemplateParameterValue> { new RdTemplateParameterValue("Greeting", "Bonjour") }, null));

    Assert.Null(result.Error);
    Assert.Equal(Path.Combine(output, "Hi.csproj"), Assert.Single(result.Info!.ProjectFiles));
    Assert.Contains("Bonjour", File.ReadAllText(Path.Combine(output, "Program.cs")));
    var solution = Call(scheduler, model.ExpandSolutionFile, new RdExpandSolutionFileCommand(output, "Hi.sln", new List<string> { Path.Combine(output, "Hi.csproj") }, new List<string>()));
    Assert.Null(solution.Error);
    Assert.Contains("\"Hi\", \"Hi.csproj\"", File.ReadAllText(Path.Combine(output, "Hi.sln")));
  }
}
