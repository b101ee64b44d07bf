// log4net reads its configuration from RenrotecWebServices.exe.config.
[assembly: log4net.Config.XmlConfigurator(Watch = true)]
