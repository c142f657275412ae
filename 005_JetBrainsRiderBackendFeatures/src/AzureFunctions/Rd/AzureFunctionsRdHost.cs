/*
 * Bridges the solution and the frontend protocol model for Azure Functions. The constructor looks
 * up the model and registers a handler for worker model requests. Run, debug and trigger calls go
 * the other way: each turns a project file path into a protocol request and sends it to the
 * frontend. A worker model request is answered by finding the project under a read lock, detecting
 * its worker model and mapping that onto the protocol enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Threading.Tasks;
using JetBrains.IDE;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.AzureFunctions.FunctionApp;
using JetBrains.Rider.Backend.Features.AzureFunctions.FunctionApp.Routing;
using JetBrains.Rider.Backend.Features.AzureFunctions.WorkerModel;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.Rd
{
  [SolutionComponent]
  internal class AzureFunctionsRdHost
  {
    private readonly ISolution mySolution;
    private readonly AzureFunctionsModel myModel;

    public AzureFunctionsRdHost(ISolution solution)
    {
      mySolution = solution;
      myModel = solution.GetProtocolSolution().GetAzureFunctionsModel();
      
      myModel.GetAzureFunctionWorkerModel.Set(GetAzureFunctionWorkerModel);
    }

    public void RunFunctionApp(VirtualFileSystemPath projectFilePath, string functionName = null)
    {
      myModel.RunAzureFunctionsApp(new AzureFunctionsRunRequest(projectFilePath.ToRd(), functionName));
    }

    public void DebugFunctionApp(VirtualFileSystemPath projectFilePath, string functionName = null)
    {
      myModel.DebugAzureFunctionsApp(new AzureFunctionsDebugRequest(projectFilePath.ToRd(), functionName));
    }

    public void TriggerFunctionApp(VirtualFileSystemPath projectFilePath, string functionName, 
      HttpTriggerAttributeProperties httpTriggerAttributeInfo)
    {
      // A missing HTTP trigger description is taken to mean a timer trigger; no other trigger type
      // is produced here.
      var triggerType = httpTriggerAttributeInfo == null
        ? AzureFunctionsTriggerType.Timer
        : AzureFunctionsTriggerType.Http;
      
      // Null methods become an empty list, so an HTTP trigger request always carries a list. The
      // route is passed both as written and as returned by GetRouteForHttpClient.
      var httpTrigger = httpTriggerAttributeInfo is { } info 
        ? new AzureFunctionsHttpTriggerAttribute(info.AuthLevel, info.Methods?.ToList() ?? new List<string>(), info.Route, info.GetRouteForHttpClient()) 
        : null;
      
      var request = new AzureFunctionsTriggerRequest(projectFilePath.ToRd(), functionName, triggerType, httpTrigger);
      myModel.TriggerAzureFunctionsApp(request);
    }

    private AzureFunctionsWorkerRdModel GetAzureFunctionWorkerModel(AzureFunctionsWorkerModelRequest request)
    {
      var projectFilePath = request.ProjectFilePath.FromRdSafe();
      var project = FindProjectByPath(projectFilePath);
      // A path that matches no project answers Unknown to the frontend instead of failing.
      if (project == null)
        return AzureFunctionsWorkerRdModel.Unknown;

      var model = AzureFunctionsWorkerModelDetector.GuessAzureFunctionsProjectWorkerModel(project);
      // Each detector value maps to the protocol value of the same name; any value outside these
      // three cases throws.
      return model switch
      {
        AzureFunctionsWorkerModel.Default => AzureFunctionsWorkerRdModel.Default,
        AzureFunctionsWorkerModel.Isolated => AzureFunctionsWorkerRdModel.Isolated,
        AzureFunctionsWorkerModel.Unknown => AzureFunctionsWorkerRdModel.Unknown,
        _ => throw new ArgumentOutOfRangeException(nameof(request))
      };
    }

    private IProject FindProjectByPath(VirtualFileSystemPath projectFilePath)
    {
      // The read lock is held only for the lookup and is released when the cookie is disposed at
      // method exit.
      using var cookie = ReadLockCookie.Create();
      return mySolution.FindProjectByProjectFilePath(projectFilePath);
    }
  }
}
