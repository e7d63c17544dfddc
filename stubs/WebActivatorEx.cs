// Stand-in for the WebActivatorEx package, which is not served here. Mono honours
// System.Web.PreApplicationStartMethod: it runs ActivationManager.Run, which runs the Start methods named by this
// assembly's WebActivatorEx.PreApplicationStartMethod attributes, and the ApplicationShutdownMethod ones when the
// application's domain unloads. It is compiled into the site's assembly, so that assembly is the one it reads.
using System;
using System.Reflection;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    public abstract class ActivationMethodAttribute : Attribute
    {
        protected ActivationMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; private set; }
        public string MethodName { get; private set; }

        public void InvokeMethod()
        {
            Type.GetMethod(MethodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : ActivationMethodAttribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ApplicationShutdownMethodAttribute : ActivationMethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            Invoke(typeof(PreApplicationStartMethodAttribute));
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => Invoke(typeof(ApplicationShutdownMethodAttribute));
        }

        private static void Invoke(Type attributeType)
        {
            foreach (ActivationMethodAttribute attribute in typeof(ActivationManager).Assembly.GetCustomAttributes(attributeType, false))
            {
                attribute.InvokeMethod();
            }
        }
    }
}
