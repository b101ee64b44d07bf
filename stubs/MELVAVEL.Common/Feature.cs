// Stand-in for the MELVAVEL cloud back office: the feature codes of its feature toggles (rows of
// FeatureToggles / AccountFeatureToggles in the host's data).
namespace MELVAVEL.Common
{
    public enum Feature
    {
        DataStreamGP58 = 1,
        SimpleDeliveryCALSAVO = 2,
        RenrotecMelvavelRevamp = 3,
        UTA_TSP_131 = 4
    }
}
