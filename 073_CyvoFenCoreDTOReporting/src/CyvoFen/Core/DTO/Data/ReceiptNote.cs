using System;

namespace CyvoFen.Core.DTO.Data
{
    public enum ReceiptNoteType
    {
        Regular,
        General,
        Memo,
        Kitchen,
        KitchenLongMessage,
        Payment,
        CheckHeader,
        ReceiptFooter
    }

    /// <summary>
    /// A note printed on a check, placed by its type.
    /// </summary>
    [Serializable]
    public class ReceiptNote
    {
        public ReceiptNoteType NoteType { get; set; }
        public string Note { get; set; }
    }
}
