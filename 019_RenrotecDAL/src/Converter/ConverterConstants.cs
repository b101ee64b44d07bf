using System;


namespace Renrotec.DAL.Converter
{
  /// <summary>
  /// Constants used by external parser for Excel menu files.
  /// </summary>
  public static class ConverterConstants
  {
    #region Number of vehicle placements.
    /// <summary>
    /// Guid identifying this quantifier.
    /// </summary>
    public const string NUMBER_OF_PLACEMENTS_ID = "dbaa9878-14f9-4efc-86a9-21e77dfece67";

    /// <summary>
    /// Name of quantifier.
    /// </summary>
    public const string NUMBER_OF_PLACEMENTS = "NumberOfPlacements";
    #endregion

    #region Vehicle location.
    /// <summary>
    /// Guid identifying this quantifier.
    /// </summary>
    public const string PLACEMENT_LOCATION_ID = "ec51ce8f-75f4-46ce-a620-07ebdb5feaf7";

    /// <summary>
    /// Name of quantifier.
    /// </summary>
    public const string PLACEMENT_LOCATION = "PlacementLocation";
    #endregion

    #region Split type (none, 50/50).
    /// <summary>
    /// Guid identifying this quantifier.
    /// </summary>
    public const string SPLIT_TYPE_ID = "4c7ea975-75be-465e-908e-28e325a35cef";

    /// <summary>
    /// Name of quantifier.
    /// </summary>
    public const string SPLIT_TYPE = "SplitType";
    #endregion

    #region Splittable Item.
    /// <summary>
    /// ItemID of quantifier.
    /// </summary>
    public const string SPLITABLE_ID = "42432FED-5573-4C8A-B4C3-CAC81F32C9D6";
    /// <summary>
    /// Name
    /// </summary>
    public const string SPLITABLE_TYPE = "IsSplittable";
    #endregion
  }

  
}
