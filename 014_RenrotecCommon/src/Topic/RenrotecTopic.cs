using System;

namespace Renrotec.Common.Topic
{
    [Serializable]
    [Flags]
    public enum RenrotecTopic
    {
        None = 0,

        Administration = 1,

        Configuration = 2,

        TimeCard = 3,

        Ordering = 4,

        Socket = 8,
        
        Session = 22,

        Seating = 50,

        Payment = 100,

        Table = 296,
        
        Device = 598,

        CustomerService = 1298,

        Tax = 4132,

        Cache = 8264,

        CustomerDisplay = 16534,
    }
}
