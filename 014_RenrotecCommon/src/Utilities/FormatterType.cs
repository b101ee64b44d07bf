/*
 * Chooses ObjUtils' serializer: BinaryFormatter, or NetDataContractSerializer XML.
 */
namespace Renrotec.Common.Utilities
{
    public enum FormatterType
    {
        Binary,
        Xml
    }
}
