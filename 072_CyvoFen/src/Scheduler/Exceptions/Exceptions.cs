/*
 * Carries a fault message as a data contract so these classes can serve as the detail type of a
 * WCF FaultException<T>. The two subclasses add only a distinct type that clients can tell apart.
 */
using System.Runtime.Serialization;

namespace CyvoFen.Scheduler.Exceptions
{
    [DataContract]
    public class BaseSchedulerException
    {

        [DataMember]
        public string Message { get; set; }

        public BaseSchedulerException(string message)
        {
            Message = message;
        }
    }

    [DataContract]
    class InvalidParamaterException : BaseSchedulerException
    {
        public InvalidParamaterException (string Message)
            :base(Message)
            {
            

            }
    }

    [DataContract]
    class JobNotFoundException : BaseSchedulerException
    {
        public JobNotFoundException(string Message)
            : base(Message)
        {
        }
    }
}
