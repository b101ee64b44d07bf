namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Runtime.Serialization;
    using System.Web.Script.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// A nutrition item.
    /// </summary>
    [Serializable]
    [DataContract]
    public class NutritionItem : XMLSerializationBase
    {
    }
}
