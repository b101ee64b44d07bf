namespace Renrotec.DataService.Agent.MembershipDataService
{
    /// <summary>
    /// There are no comments for Renrotec.Enterprise.Model.Enterprise in the schema.
    /// </summary>
    public class Enterprise : System.Data.Services.Client.DataServiceContext
    {
        /// <summary>
        /// Initialize a new Enterprise object.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public Enterprise(System.Uri serviceRoot) : 
                base(serviceRoot)
        {
            this.ResolveName = new System.Func<System.Type, string>(this.ResolveNameFromType);
            this.ResolveType = new System.Func<string, System.Type>(this.ResolveTypeFromName);
        }
        /// <summary>
        /// Resolves a client type from the name of a service type.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        protected System.Type ResolveTypeFromName(string typeName)
        {
            if ((typeName.StartsWith("Renrotec.Enterprise.Model", System.StringComparison.Ordinal) == true))
            {
                return this.GetType().Assembly.GetType("Renrotec.DataService.Agent.MembershipDataService" + typeName.Substring(21), false);
            }
            return null;
        }
        /// <summary>
        /// Resolves the name of a service type from a client type.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        protected string ResolveNameFromType(System.Type clientType)
        {
            if ((clientType.Namespace.Equals("Renrotec.DataService.Agent.MembershipDataService", System.StringComparison.Ordinal) == true))
            {
                return ("Renrotec.Enterprise.Model." + clientType.Name);
            }
            return null;
        }
        /// <summary>
        /// There are no comments for Customers in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public System.Data.Services.Client.DataServiceQuery<Customer> Customers
        {
            get
            {
                if ((this._Customers == null))
                {
                    this._Customers = base.CreateQuery<Customer>("Customers");
                }
                return this._Customers;
            }
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        private System.Data.Services.Client.DataServiceQuery<Customer> _Customers;
        /// <summary>
        /// There are no comments for Customers in the schema.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Services.Design", "1.0.0")]
        public void AddToCustomers(Customer customer)
        {
            base.AddObject("Customers", customer);
        }
    }
}
