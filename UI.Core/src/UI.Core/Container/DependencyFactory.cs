using FMB.Configurator.ResponseValidators;
using UI.Core.Communication.ResponseHandlers;
using UI.Core.Communication.ResponseParsers;
using UI.Core.Communication.ResponseValidators;
using UI.Core.Controls.Dependencies;
using UI.Core.Factory;
using Unity;

namespace UI.Core.Container
{
    /// <summary>
    /// The container the UI.Core classes resolve their services from.
    /// </summary>
    public static class DependencyFactory
    {
        /// <summary>
        /// Built once, on first use of this class, and shared by every caller.
        /// </summary>
        public static IUnityContainer Container { get; } = CreateContainer();

        private static IUnityContainer CreateContainer()
        {
            var container = new UnityContainer();
            // RegisterType without a lifetime manager gives transient registrations, so each
            // Resolve creates a new instance.
            container.RegisterType<ILogInListResponseValidator, LogInListResponseValidator>();
            container.RegisterType<ILogInListResponseParser, LogInListResponseParser>();
            container.RegisterType<ILogInListResponseHandler, LogInListResponseHandler>();
            container.RegisterType<IRuleDependencyCreator, RuleDependencyCreator>();
            container.RegisterType<IVisibilityDependence, VisibilityDependence>();
            return container;
        }
    }
}
