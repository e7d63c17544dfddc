// Stand-in for the WebActivatorEx package, which is not served here. Mono honours System.Web.PreApplicationStartMethod:
// ActivationManager.Run runs the methods named by this assembly's WebActivatorEx.PreApplicationStartMethod attributes,
// and those of its ApplicationShutdownMethod attributes when the application's domain unloads.
using System;
using System.Reflection;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class PreApplicationStartMethodAttribute : Attribute
    {
        private readonly MethodInfo method;

        public PreApplicationStartMethodAttribute(Type type, string methodName)
        {
            method = type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        }

        public void InvokeMethod()
        {
            method.Invoke(null, null);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ApplicationShutdownMethodAttribute : PreApplicationStartMethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            // Attributes run in whatever order reflection returns them; WebActivatorEx itself
            // sorts them by an Order property, which this stub lacks, and also scans assemblies in
            // the bin folder.
            foreach (PreApplicationStartMethodAttribute attribute in typeof(ActivationManager).Assembly.GetCustomAttributes(typeof(PreApplicationStartMethodAttribute), false))
            {
                if (attribute is ApplicationShutdownMethodAttribute)
                {
                    AppDomain.CurrentDomain.DomainUnload += (sender, e) => attribute.InvokeMethod();
                }
                else
                {
                    attribute.InvokeMethod();
                }
            }
        }
    }
}
