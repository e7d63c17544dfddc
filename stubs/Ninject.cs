// Stand-in for Ninject, Ninject.Web.Common and Ninject.MVC5, which are not served here: a kernel that binds a type
// to a class or a method and builds classes by constructor injection; the Bootstrapper that holds it and has MVC
// create controllers through it; and the HTTP modules that NinjectWebCommon registers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Ninject
{
    public interface IContext
    {
        IKernel Kernel { get; }
    }

    public interface IKernel : IDisposable
    {
        BindingToSyntax<T> Bind<T>();
        object TryGet(Type service);
        void Inject(object instance);
    }

    public class BindingToSyntax<T>
    {
        private readonly Action<Func<IContext, object>> bind;

        internal BindingToSyntax(Action<Func<IContext, object>> bind)
        {
            this.bind = bind;
        }

        public void To<TImplementation>() where TImplementation : T
        {
            bind(ctx => ctx.Kernel.TryGet(typeof(TImplementation)));
        }

        public void ToMethod(Func<IContext, T> method)
        {
            bind(ctx => method(ctx));
        }
    }

    public class StandardKernel : IKernel, IContext
    {
        private readonly Dictionary<Type, Func<IContext, object>> bindings = new Dictionary<Type, Func<IContext, object>>();

        IKernel IContext.Kernel { get { return this; } }

        public BindingToSyntax<T> Bind<T>()
        {
            return new BindingToSyntax<T>(method => bindings[typeof(T)] = method);
        }

        // What is bound, else a class built with the longest constructor whose parameters all resolve, else null.
        public object TryGet(Type service)
        {
            Func<IContext, object> method;
            if (bindings.TryGetValue(service, out method))
            {
                return method(this);
            }
            foreach (var constructor in service.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var arguments = constructor.GetParameters().Select(p => TryGet(p.ParameterType)).ToArray();
                if (!arguments.Contains(null))
                {
                    // Every disposable built during a request is disposed when it ends. Ninject
                    // disposes only objects in request scope.
                    return Web.Common.OnePerRequestHttpModule.Track(constructor.Invoke(arguments));
                }
            }
            return null;
        }

        // Sets the public properties of a bound type.
        public void Inject(object instance)
        {
            foreach (var property in instance.GetType().GetProperties().Where(p => p.CanWrite && bindings.ContainsKey(p.PropertyType)))
            {
                property.SetValue(instance, TryGet(property.PropertyType));
            }
        }

        public void Dispose()
        {
            // This only forgets the bindings, while Ninject's kernel also disposes the instances
            // it holds.
            bindings.Clear();
        }
    }
}

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernel;

        public IKernel Kernel { get { return kernel; } }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            kernel = createKernelCallback();
            // GetServices always gives an empty list here. Ninject's resolver returns every
            // binding.
            DependencyResolver.SetResolver(kernel.TryGet, type => new object[0]);
        }

        public void ShutDown()
        {
            kernel.Dispose();
        }
    }

    // Disposes, at the end of a request, what the kernel made for it.
    public sealed class OnePerRequestHttpModule : IHttpModule
    {
        internal static object Track(object instance)
        {
            if (instance is IDisposable && HttpContext.Current != null)
            {
                HttpContext.Current.Items[instance] = typeof(OnePerRequestHttpModule);
            }
            return instance;
        }

        public void Init(HttpApplication application)
        {
            application.EndRequest += (sender, e) =>
            {
                foreach (var made in application.Context.Items.Keys.OfType<IDisposable>().ToList())
                {
                    made.Dispose();
                }
            };
        }

        public void Dispose() { }
    }

    // Starts the HTTP module that the kernel binds.
    public sealed class NinjectHttpModule : IHttpModule
    {
        private IHttpModule module;

        public void Init(HttpApplication application)
        {
            module = (IHttpModule)new Bootstrapper().Kernel.TryGet(typeof(IHttpModule));
            module.Init(application);
        }

        public void Dispose()
        {
            module.Dispose();
        }
    }

    // Injects into each HttpApplication what the kernel binds.
    public sealed class HttpApplicationInitializationHttpModule : IHttpModule
    {
        private readonly Func<IKernel> lazyKernel;

        public HttpApplicationInitializationHttpModule(Func<IKernel> lazyKernel)
        {
            this.lazyKernel = lazyKernel;
        }

        public void Init(HttpApplication application)
        {
            lazyKernel().Inject(application);
        }

        public void Dispose() { }
    }
}
