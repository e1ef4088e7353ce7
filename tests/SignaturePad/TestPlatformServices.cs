using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ServicePro.Tests.SignaturePad
{
    /// <summary>
    /// Test-side platform services, for tests that build pages without the app's Android host: the
    /// pages read Device.RuntimePlatform, which answers Android here, and DependencyService gets the loaded
    /// assemblies; every other member answers its type's default.
    /// </summary>
    public class TestPlatformServices : DispatchProxy
    {
        public static void Init()
        {
            try
            {
                _ = Device.PlatformServices;
            }
            catch (InvalidOperationException)
            {
                Device.PlatformServices = Create<IPlatformServices, TestPlatformServices>();
            }
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            if (targetMethod.Name == "get_RuntimePlatform")
            {
                return Device.Android;
            }

            // DependencyService looks through these for the app's registered services.
            if (targetMethod.Name == "GetAssemblies")
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void)
                ? Activator.CreateInstance(targetMethod.ReturnType)
                : null;
        }
    }
}
