namespace Renrotec.Common
{
    using System;

    /// <summary>
    /// The abstract root type for Renrotec data contracts. It declares no members.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute()]
    public abstract class RenrotecObject
    {
    }
}
