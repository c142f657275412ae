/*
 * Publishes a protocol FqnNavigator into the solution's navigation model and answers both of its
 * calls with the backend FqnNavigator. Each call converts the protocol element with ToElement and
 * returns the backend's integer result unchanged.
 */
using System;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features;
using JetBrains.Rider.Model;
using FqnNavigator = JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation.FqnNavigator;

namespace JetBrains.Rider.Backend.Features.NavigationHandling
{
    [SolutionComponent]
    public class RiderFqnNavigator
    {
        private readonly FqnNavigator myFqnNavigator;
        public RiderFqnNavigator([NotNull] ISolution solution, [NotNull] FqnNavigator fqnNavigator)
        {
            // Both dependencies are checked eagerly so a missing one fails at construction, before
            // the model is published.
            if (solution == null) throw new ArgumentNullException("solution");
            myFqnNavigator = fqnNavigator ?? throw new ArgumentNullException("fqnNavigator");

            var model = new Rider.Model.FqnNavigator();
            model.IsElementDeclared.Set(IsElementDeclared);
            model.NavigateTo.Set(NavigateTo);

            // The model is published only after both handlers are set, so a call from the front
            // end never finds an unset handler.
            solution.GetProtocolSolution().GetRiderNavigationModel().FqnNavigator.Value = model;
        }

        private int IsElementDeclared(Model.Element element)
        {
            return myFqnNavigator.IsElementDeclared(element.ToElement());
        }

        private int NavigateTo(Model.Element element)
        {
            return myFqnNavigator.NavigateTo(element.ToElement());
        }
    }
}
