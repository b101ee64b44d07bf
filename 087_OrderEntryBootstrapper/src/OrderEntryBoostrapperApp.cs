namespace OrderEntryBootstrapper
{
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    /// <summary>
    /// The Order Entry setup bundle's bootstrapper application, loaded and run by the Burn engine.
    /// </summary>
    public class OrderEntryBoostrapperApp : BootstrapperApplication
    {
        protected override void Run()
        {
            new Log(this).Verbose("Order Entry bootstrapper application running.");
        }
    }
}
