/*
 * Plain holder pairing an integer type code with a string of data.
 */
namespace Renrotec.WinApi.DTO.TorveTec
{
    public class MELVAVELPayload
    {
        public int Type { get; set; }

        public string Data { get; set; }

    }
}
