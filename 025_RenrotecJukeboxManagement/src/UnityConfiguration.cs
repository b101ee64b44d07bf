/*
 * Registers the jukebox types in a Unity container. The second method leaves IJukeboxConfiguration
 * out, so a caller can register its own settings.
 */
using Unity;

namespace Renrotec.JukeboxManagement
{
	public static class UnityConfiguration
    {
		public static void Configure(IUnityContainer container)
        {
			ConfigureWithoutJukeboxConfiguration(container);
            container.RegisterType<IJukeboxConfiguration, RenrotecJukeboxConfiguration>();
        }

        public static void ConfigureWithoutJukeboxConfiguration(IUnityContainer container)
        {
            // JukeboxClient serves both interfaces. With Unity's default transient registration,
            // each resolve creates a separate instance.
            container.RegisterType<IJukeboxHost, JukeboxClient>();
            container.RegisterType<IJukeboxPlayer, JukeboxClient>();
        }
    }
}
