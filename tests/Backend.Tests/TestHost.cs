namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Backend.Tests
{
    internal static class TestHost
    {
        /// <summary>
        /// The tests run in an AppDomain without an entry assembly. There, under Mono, System.Web's
        /// first HttpUtility call reads its encoder from the web configuration, which replaces the
        /// tests' App.config for the rest of the run. Setting the encoder first keeps App.config.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void KeepAppConfig()
        {
            System.Web.Util.HttpEncoder.Current = new System.Web.Util.HttpEncoder();
        }

        /// <summary>
        /// The TorveTec agent's Mapper.Initialize replaces AutoMapper's static configuration, as it
        /// does first thing in 047; the other parts add their maps once per process. Running it
        /// once before any test keeps their maps whatever order the test classes run in.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void ConfigureTorveTecMaps()
        {
            TorveTec.Application.ConfigurationChangeManager.Profiles.AutoMapperConfiguration.Configure();
        }
    }
}
