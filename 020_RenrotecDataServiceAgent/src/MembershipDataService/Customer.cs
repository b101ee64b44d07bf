namespace Renrotec.DataService.Agent.MembershipDataService
{
    /// <summary>
    /// The Customers entity of the membership data service feed.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
    [System.Data.Services.Common.DataServiceKeyAttribute("CustomerId")]
    public partial class Customer
    {
        public System.Guid CustomerId { get; set; }
        public System.Nullable<System.Guid> AccountId { get; set; }
        public string AccountNumber { get; set; }
        public string LoginName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Password { get; set; }
        public System.Nullable<System.DateTime> Birthday { get; set; }
        public string EmailAddress { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public string Favorites { get; set; }
        public byte[] Timestamp { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public System.Guid CreatedSiteId { get; set; }
        public System.DateTime LastModifiedOn { get; set; }
    }
}
