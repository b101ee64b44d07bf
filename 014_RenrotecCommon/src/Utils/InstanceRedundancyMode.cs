namespace Renrotec.Common.Utils
{
    /// <summary>
    /// No member is 0, so an uninitialised field holds neither Primary nor Replica.
    /// </summary>
    public enum InstanceRedundancyMode
    {
        Primary = 1,
        Replica = 2
    }
}
