namespace Renrotec.Common.Topic
{
    /// <summary>
    /// Topics by their RenrotecTopic values, for code that casts them to RenrotecTopic.
    /// </summary>
    public enum Topics : long
    {
        Locations = RenrotecTopic.Locations
    }
}
