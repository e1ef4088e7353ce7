/*
 * Builds one process-wide Autofac container and hands out services from it. Initalize registers
 * default factories, settings and a serializer, lets the caller add registrations, then builds the
 * container once. Each accessor opens a fresh lifetime scope, resolves the requested service,
 * passes it to the caller's delegate and disposes the scope when the delegate returns. Initalize
 * must run before any accessor, because they all dereference Container.
 */
using Autofac;
using Common.Factory;
using Common.Services;
using System;

namespace Common.Helpers
{
    public static class DependencyManager
    {
        public static IContainer Container { get; set; }

        public static void Initalize(Action<ContainerBuilder> action)
        {
            // A second call returns here, so its action is never applied to the existing
            // container.
            if (Container != null)
            {
                return;
            }
            var builder = new ContainerBuilder();

            builder.RegisterType<InfoFactory>().As<IInfoFactory>();
            builder.Register<IAppUrlIdentifier>(x => new AppUrlIdentifier { DefaultURL = "https://service.example" });
            // Each resolution builds a new AppSettings wired to a freshly resolved identifier,
            // since lambda registrations default to one instance per dependency.
            builder.Register<IAppSettings>(x => new AppSettings { AppUrlIdentifier = x.Resolve<IAppUrlIdentifier>() });
            builder.Register<ModelFactory>(x => new ModelFactory { AppSettings = x.Resolve<IAppSettings>() }).As<IModelFactory>();
            builder.RegisterType<JSONSerializer>().As<ISerializer>();
            // The finder receives the LoggedInVistaCompanyInfo value current at resolve time, not
            // at registration time.
            builder.Register<IVistaCompanyFinder>(x => new VistaCompanyFinder(x.Resolve<IAppSettings>().LoggedInVistaCompanyInfo));
            if (action != null)
            {
                // Runs after the defaults, so the caller's registrations for the same service win,
                // because Autofac uses the last one registered.
                action.Invoke(builder);
            }

            Container = builder.Build();
        }

        public static TResult GetInfo<TResult>(Func<IInfoFactory, TResult> function)
        {
            return Get(function);
        }

        public static TResult GetModel<TResult>(Func<IModelFactory, TResult> function)
        {
            return Get(function);
        }

        public static void GetTaskHelper(Action<IPlatformTaskHelper> action)
        {
            Get(action);
        }

        public static TResult GetStoreHandler<TResult>(Func<IPlatformStoreHandler, TResult> function)
        {
            return Get(function);
        }

        public static TResult GetSupportInfo<TResult>(Func<ISupportInformation, TResult> function)
        {
            return Get(function);
        }

        public static TResult GetSerializer<TResult>(Func<ISerializer, TResult> function)
        {
            return Get(function);
        }

        public static TResult GetSetting<TResult>(Func<IAppSettings, TResult> function)
        {
            return Get(function);
        }

        public static TResult GetSQLiteConService<TResult>(Func<ISQLiteConnectionService, TResult> function)
        {
            return Get(function);
        }

        public static TResult Get<TService, TResult>(Func<TService, TResult> function)
            where TService : class
        {
            using (var scope = Container.BeginLifetimeScope())
            {
                // An unregistered service reaches the delegate as null instead of throwing, so
                // callers must handle null.
                return function(scope.TryResolve(out TService service) ? service : null);
            }
        }

        public static void Get<TService>(Action<TService> action)
            where TService : class
        {
            using (var scope = Container.BeginLifetimeScope())
            {
                action(scope.TryResolve(out TService service) ? service : null);
            }
        }

        public static TService GetService<TService>() where TService : class
        {
            using (var scope = Container.BeginLifetimeScope())
            {
                if (!scope.TryResolve(out TService service))
                {
                    return null;
                }
                return service;
            }
        }
    }
}
