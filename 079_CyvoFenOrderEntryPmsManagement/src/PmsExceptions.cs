/*
 * Three PmsException subtypes let callers catch a failed posting, an unknown account or a
 * duplicate posting separately. Each one only passes its message on to the base.
 */
namespace CyvoFen.OrderEntry.PmsManagement
{
    public class PmsPostingException : PmsException
    {
        public PmsPostingException(string message)
            : base(message)
        {
        }
    }

    public class PmsAccountNotFoundException : PmsException
    {
        public PmsAccountNotFoundException(string message)
            : base(message)
        {
        }
    }

    public class PmsDuplicatePostingException : PmsException
    {
        public PmsDuplicatePostingException(string message)
            : base(message)
        {
        }
    }
}
