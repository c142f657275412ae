/*
 * Routes deployment requests from the Rd protocol to the first injected IDeploymentProvider whose
 * IsApplicable accepts the arguments. When a protocol solution exists, the constructor registers
 * two entry points on its deployment host. One is a Deploy call handler that returns a task. The
 * other watches for sessions pushed through NextDeployRequestWithProgress. Both paths share
 * GetDeploymentProvider and hand a DeploymentSession to the provider, which reports completion by
 * setting the session's Result.
 */
using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.DeploymentHost
{
    [SolutionComponent]
    public class DeploymentBackendHost
    {
        private readonly IEnumerable<IDeploymentProvider> myDeploymentProviders;
        
        public DeploymentBackendHost(SolutionModel solutionModel, IEnumerable<IDeploymentProvider> deploymentProviders, Lifetime lifetime)
        {
            myDeploymentProviders = deploymentProviders;
            
            var protocolSolution = solutionModel.TryGetCurrentSolution();
            // Without a current protocol solution neither handler is registered, so this instance
            // only keeps the provider list.
            if (protocolSolution == null)
                return;
            var deploymentHost = protocolSolution.GetDeploymentHost();
            deploymentHost.Deploy.Set(DeployTarget);
            deploymentHost.NextDeployRequestWithProgress.ViewNotNull(lifetime, OnNextRequestWithProgress);
        }

        private void OnNextRequestWithProgress(Lifetime lifetime, DeploymentSession deploymentSession)
        {
            var deployArgs = deploymentSession.Args;
            
            var deploymentProvider = GetDeploymentProvider(deployArgs);
            // On this path the caller already owns the session, so a missing provider is reported
            // as a failed result rather than an exception.
            if (deploymentProvider == null)
            {
                deploymentSession.Result.Set(new FailedDeploymentResult(
                    $"No applicable deployment provider for deployment arguments '{deployArgs}'", DeploymentResultStatus.Failed));
                return;
            }
            deploymentProvider.Deploy(deployArgs, deploymentSession, lifetime);
        }

        private RdTask<DeploymentResultBase> DeployTarget(Lifetime lifetime, DeploymentArgsBase deployArgs)
        {
            var task = new RdTask<DeploymentResultBase>();
            
            var deploymentProvider = GetDeploymentProvider(deployArgs);
            if (deploymentProvider == null)
            {
                // On this path the returned task itself is faulted, because no session has been
                // created yet.
                task.Set(new ArgumentException("Failed to find applicable deployment provider"));
                return task;
            }
            
            var deploymentSession = new DeploymentSession(deployArgs);
            // The task completes with the non-null result the provider sets on the session.
            // Subscribing before Deploy also catches a result set synchronously inside Deploy.
            deploymentSession.Result.AdviseNotNull(lifetime, deploymentResult => { task.Set(deploymentResult); });
            deploymentProvider.Deploy(deployArgs, deploymentSession, lifetime);
            return task;
        }

        private IDeploymentProvider GetDeploymentProvider(DeploymentArgsBase deployArgs)
        {
            // The injection order of providers decides priority: the first match wins, and null
            // means none applies.
            foreach (var deploymentProvider in myDeploymentProviders)
            {
                if (deploymentProvider.IsApplicable(deployArgs))
                    return deploymentProvider;
            }

            return null;
        } 
    }
}
