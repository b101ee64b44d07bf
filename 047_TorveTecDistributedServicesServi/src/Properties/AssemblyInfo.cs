using System.Reflection;

// log4net reads its settings from the log4net section of the application configuration.
[assembly: log4net.Config.XmlConfigurator(Watch = true)]
[assembly: AssemblyProduct("TorveTec Remote")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: AssemblyInformationalVersion("1.0.0-0000000")]
