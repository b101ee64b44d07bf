namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
	public partial class SiteJSONAdapter : IDeployAdapter<string>
	{
	}
}
