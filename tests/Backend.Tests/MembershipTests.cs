/*
 * Hosts an in-process SOAP service under the membership contract, points the system settings at
 * it, and then drives the till's customer and loyalty managers against it. WithCloud picks a free
 * loopback port, writes that URL into the DataService subsystem setting through a non-public test
 * hook, opens a ServiceHost over one CloudMembership instance, runs the test and closes the host.
 * Customer calls go through a CustomerManager built by Manager over a CachingMembershipService,
 * whose cache is a RealProxy that answers only user and customer members. CloudMembership keeps
 * members, balances and redemptions in public collections, which the tests seed before a call and
 * inspect after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.ServiceModel;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.Roles;
using Renrotec.MemberManagement;
using Xunit;

namespace Backend.Tests
{
    public class MembershipTests
    {
        /// <summary>
        /// Data contracts are matched on the wire by name and namespace, so the contracts below
        /// carry this namespace. A mismatch leaves members at their default values instead of
        /// failing.
        /// </summary>
        private const string Ns = "http://schemas.sellevia.com/2014/01/CyvoFen.DataService";

        [DataContract(Name = "HeaderInfo", Namespace = Ns)]
        public class HeaderInfo
        {
            /// <summary>
            /// Without Order values, DataContractSerializer writes members alphabetically, so the
            /// order of properties in these classes does not matter.
            /// </summary>
            [DataMember] public decimal GrossSale { get; set; }
            [DataMember] public int UserNumber { get; set; }
        }

        [DataContract(Name = "CardTransactionResult", Namespace = "http://schemas.vendor.example/2014/01/CyvoFen.DataService")]
        public class CardTransactionResult
        {
            [DataMember] public string AuthorizationCode { get; set; }
            [DataMember] public bool FullyAuthorized { get; set; }
            [DataMember] public bool PartiallyAuthorized { get; set; }
            [DataMember] public List<ProgramEnrollmentChange> ProgramEnrollmentChanges { get; set; }
            [DataMember] public string ReferenceCode { get; set; }
        }

        [DataContract(Name = "ProgramEnrollmentChange", Namespace = "http://schemas.vendor.example/2014/01/CyvoFen.DataService")]
        public class ProgramEnrollmentChange
        {
            [DataMember] public decimal BalanceChange { get; set; }
            [DataMember] public Guid ProgramId { get; set; }
        }

        /// <summary>
        /// Only these seven members of a customer travel to the service, and favorites go as a
        /// single string.
        /// </summary>
        [DataContract(Name = "Customer", Namespace = Ns)]
        public class Member
        {
            [DataMember] public string AccountNumber { get; set; }
            [DataMember] public Guid CustomerId { get; set; }
            [DataMember] public string EmailAddress { get; set; }
            [DataMember] public string Favorites { get; set; }
            [DataMember] public string FirstName { get; set; }
            [DataMember] public string LastName { get; set; }
            [DataMember] public string Phone { get; set; }
        }

        /// <summary>
        /// A phone search returns these summaries, so only the id and last name come back from the
        /// service.
        /// </summary>
        [DataContract(Name = "CustomerSummary", Namespace = Ns)]
        public class MemberSummary
        {
            [DataMember] public Guid CustomerId { get; set; }
            [DataMember] public string LastName { get; set; }
        }

        /// <summary>
        /// In WCF the operation and parameter names become the SOAP body's element names, so
        /// renaming a parameter here changes the message.
        /// </summary>
        [ServiceContract(Name = "IMembership", Namespace = Ns)]
        public interface IMembership
        {
            [OperationContract] Member GetCustomerByEmailAddress(HeaderInfo headerInfo, string emailAddress);
            [OperationContract] Member GetCustomerByAccountNumber(HeaderInfo headerInfo, string accountNumber);
            [OperationContract] Member GetCustomerByEmailAddressAndPassword(HeaderInfo headerInfo, string emailAddress, string password);
            [OperationContract] Member CreateCustomer(HeaderInfo headerInfo, Member customer, string password);
            [OperationContract] Member GetCustomerByCustomerId(HeaderInfo headerInfo, Guid customerId);
            [OperationContract] List<MemberSummary> GetCustomersByPhoneNumber(HeaderInfo headerInfo, string phoneNumber);
            [OperationContract] Member UpdateCustomer(HeaderInfo headerInfo, Member customer);
            [OperationContract] CardTransactionResult RedeemCustomerReward(HeaderInfo headerInfo, Guid customerId, Guid programId, decimal redeemAmount);
            [OperationContract] CardTransactionResult VoidRedeemCustomerReward(HeaderInfo headerInfo, Guid customerId, Guid programId, string referenceCode, string authorizationCode, decimal redeemAmount);
        }

        /// <summary>
        /// The cloud membership service: keeps the members it is sent, with their passwords and the
        /// user who sent them, and each member's program balances, taken by redemptions as far as
        /// they go and given back by a void of the redemption's reference.
        /// </summary>
        // Mono sends a FaultException's own reason only when exception details are included; .NET always sends it.
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
        internal class CloudMembership : IMembership
        {
            /// <summary>
            /// Each entry holds the member, its password, and the UserNumber from the header of the
            /// call that stored it, kept in insertion order; lookups return the first match.
            /// </summary>
            public readonly List<Tuple<Member, string, int>> Members = new List<Tuple<Member, string, int>>();

            public Member GetCustomerByEmailAddress(HeaderInfo headerInfo, string emailAddress)
            {
                // No match returns null, which the till sees as no customer.
                return Members.Select(m => m.Item1).FirstOrDefault(m => m.EmailAddress == emailAddress);
            }

            public Member GetCustomerByAccountNumber(HeaderInfo headerInfo, string accountNumber)
            {
                return Members.Select(m => m.Item1).FirstOrDefault(m => m.AccountNumber == accountNumber);
            }

            public Member GetCustomerByEmailAddressAndPassword(HeaderInfo headerInfo, string emailAddress, string password)
            {
                // The password filter runs first, so a known email with another password gives
                // null.
                return Members.Where(m => m.Item2 == password).Select(m => m.Item1).FirstOrDefault(m => m.EmailAddress == emailAddress);
            }

            public Member CreateCustomer(HeaderInfo headerInfo, Member customer, string password)
            {
                // No duplicate check is made: storing the same customer twice adds two entries,
                // and lookups keep returning the first.
                Members.Add(Tuple.Create(customer, password, headerInfo.UserNumber));
                return customer;
            }

            public Member GetCustomerByCustomerId(HeaderInfo headerInfo, Guid customerId)
            {
                return Members.Select(m => m.Item1).FirstOrDefault(m => m.CustomerId == customerId);
            }

            public List<MemberSummary> GetCustomersByPhoneNumber(HeaderInfo headerInfo, string phoneNumber)
            {
                // Matches on a substring, so "555" finds "555-0100". Contains is called on Phone,
                // so every stored member needs a non-null phone.
                return Members.Select(m => m.Item1).Where(m => m.Phone.Contains(phoneNumber)).Select(m => new MemberSummary { CustomerId = m.CustomerId, LastName = m.LastName }).ToList();
            }

            /// <summary>Updates a member it keeps; a member it does not know is a not-found fault.</summary>
            public Member UpdateCustomer(HeaderInfo headerInfo, Member customer)
            {
                var stored = Members.FirstOrDefault(m => m.Item1.CustomerId == customer.CustomerId);
                if (stored == null)
                    throw new FaultException("Customer not found");
                // The entry is replaced at its index, so list order and the stored password stay
                // the same while the user number becomes the updater's.
                Members[Members.IndexOf(stored)] = Tuple.Create(customer, stored.Item2, headerInfo.UserNumber);
                return customer;
            }

            /// <summary>
            /// Balances is keyed by (customer, program) and seeded by the tests. Redemptions maps
            /// each reference code to the amount actually taken, and LastGrossSale records the
            /// header of the last redemption.
            /// </summary>
            public readonly Dictionary<Tuple<Guid, Guid>, decimal> Balances = new Dictionary<Tuple<Guid, Guid>, decimal>();
            public readonly Dictionary<string, decimal> Redemptions = new Dictionary<string, decimal>();
            public decimal LastGrossSale;

            public CardTransactionResult RedeemCustomerReward(HeaderInfo headerInfo, Guid customerId, Guid programId, decimal redeemAmount)
            {
                LastGrossSale = headerInfo.GrossSale;
                var key = Tuple.Create(customerId, programId);
                // An unseeded (customer, program) pair throws KeyNotFoundException, which reaches
                // the caller as a fault. For example, with a balance of 3 and a request of 5, 3 is
                // taken and the balance drops to 0.
                var taken = Math.Min(redeemAmount, Balances[key]);
                Balances[key] -= taken;
                // The "N" format gives 32 hex digits without dashes, and the authorization code is
                // its first six characters.
                var reference = Guid.NewGuid().ToString("N");
                Redemptions[reference] = taken;
                // For the 3-of-5 example, FullyAuthorized is false, PartiallyAuthorized is true
                // and the balance change is -3. With a zero balance nothing is taken and neither
                // flag is set.
                return new CardTransactionResult
                {
                    FullyAuthorized = taken == redeemAmount, PartiallyAuthorized = taken > 0 && taken < redeemAmount,
                    ReferenceCode = reference, AuthorizationCode = reference.Substring(0, 6),
                    ProgramEnrollmentChanges = new List<ProgramEnrollmentChange> { new ProgramEnrollmentChange { ProgramId = programId, BalanceChange = -taken } }
                };
            }

            public CardTransactionResult VoidRedeemCustomerReward(HeaderInfo headerInfo, Guid customerId, Guid programId, string referenceCode, string authorizationCode, decimal redeemAmount)
            {
                // The amount given back is the one recorded at redemption, not the redeemAmount
                // passed in. An unknown or already voided reference throws KeyNotFoundException,
                // because the entry is removed here.
                var taken = Redemptions[referenceCode];
                Redemptions.Remove(referenceCode);
                Balances[Tuple.Create(customerId, programId)] += taken;
                return new CardTransactionResult { FullyAuthorized = true, ReferenceCode = referenceCode, AuthorizationCode = authorizationCode };
            }
        }

        /// <summary>The cache as the customer manager reads it: its users and customers.</summary>
        private class MemberCache : RealProxy
        {
            private readonly List<User> _users;
            private readonly List<Customer> _customers = new List<Customer>();

            /// <summary>
            /// The base constructor types the transparent proxy as ICacheManager, so every
            /// interface call on it lands in Invoke.
            /// </summary>
            public MemberCache(List<User> users) : base(typeof(ICacheManager))
            {
                _users = users;
            }

            /// <summary>
            /// Property reads arrive as get_Users and get_Customers. UpdateCustomer appends rather
            /// than replaces, and any other member throws NotSupportedException with its name, so a
            /// new cache call made by the manager fails these tests visibly.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result;
                switch (call.MethodName)
                {
                    case "get_Users": result = _users; break;
                    case "get_Customers": result = _customers; break;
                    case "UpdateCustomer": _customers.Add((Customer)call.Args[0]); result = null; break;
                    default: throw new NotSupportedException(call.MethodName);
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        private static CustomerManager Manager(List<User> users)
        {
            // The caching service and the manager share one proxy, so they see the same customer
            // list.
            var cache = (ICacheManager)new MemberCache(users).GetTransparentProxy();
            return new CustomerManager(new CachingMembershipService(cache, new MembershipService()), cache);
        }

        /// <summary>Hosts the cloud membership service at the configured MembershipService3Url on this machine.</summary>
        private static void WithCloud(Action<CloudMembership> test)
        {
            // Port 0 lets the operating system choose a free loopback port. The listener is
            // stopped at once so the ServiceHost can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/MembershipService3";
            probe.Stop();
            var settings = new SystemSetting();
            settings.Subsystems.Add("DataService", new SubsystemSetting
            {
                Name = "DataService",
                Settings = new Dictionary<string, Setting> { { "MembershipService3Url", new Setting { Name = "MembershipService3Url", Value = url } } }
            });
            // The non-public hook on the settings singleton is reached by reflection. It installs
            // settings that hold only the DataService subsystem with the membership URL.
            typeof(SystemSettings).GetMethod("SetSystemSettingForTest", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(SystemSettings.Instance, new object[] { settings });

            var cloud = new CloudMembership();
            // Hosting a given instance requires InstanceContextMode.Single, which CloudMembership
            // declares. As a result the test and the service share the same object and its
            // collections.
            var host = new ServiceHost(cloud, new Uri(url));
            // An empty relative address puts the endpoint at the base URL itself.
            host.AddServiceEndpoint(typeof(IMembership), new BasicHttpBinding(), "");
            // Mono's ServiceHost.Open leaves a TransactionScope current on the opening thread: open it on a thread of its own.
            var opener = new System.Threading.Thread(host.Open);
            opener.Start();
            // Join waits until Open has returned, so the endpoint is listening before the test
            // runs.
            opener.Join();
            try
            {
                test(cloud);
            }
            finally
            {
                // Closing in finally releases the port even when an assertion fails.
                host.Close();
            }
        }

        [Fact]
        public void Member_CreatedAtTheTill_IsFoundAtTheMembershipService()
        {
            WithCloud(cloud =>
            {
                var cashier = new User { UserId = Guid.NewGuid(), ExternalCode = 12 };
                var customer = new Customer { CustomerId = Guid.NewGuid(), FirstName = "Ada", LastName = "Lovelace", EmailAddress = "ada@example.com", Password = "secret" };
                customer.FavoriteGroups = new List<FavoriteGroup> { new FavoriteGroup { FavoriteGroupId = Guid.NewGuid(), Name = "Lunch" } };

                // Creating the customer at the till stores it at the service: the stored password
                // is "secret", and the cashier's ExternalCode 12 arrives as the header's
                // UserNumber, as the next assertions check.
                var created = Manager(new List<User> { cashier }).Create(customer, cashier.UserId);

                Assert.Equal(customer.CustomerId, created.CustomerId);
                var stored = Assert.Single(cloud.Members);
                Assert.Equal("secret", stored.Item2);
                Assert.Equal(12, stored.Item3);

                // Another till, with nothing cached, finds the member at the service, favorites included.
                var till = Manager(new List<User>());
                var found = till.GetCustomerByEmailAddress("ada@example.com", cashier.UserId);
                Assert.Equal("Lovelace", found.LastName);
                Assert.Equal("Lunch", Assert.Single(found.FavoriteGroups).Name);
                Assert.Null(till.GetCustomerByEmailAddress("nobody@example.com", cashier.UserId));

                // A customer left with the default CustomerId is refused with this typed fault
                // instead of being stored.
                Assert.Throws<FaultException<RenrotecInvalidCustomerException>>(() => till.Create(new Customer { FirstName = "No id" }, cashier.UserId));
            });
        }

        /// <summary>A phone search finds the members the service holds, also when one of them is cached.</summary>
        [Fact]
        public void PhoneSearch_WithOneMatchCached_FindsTheMatchesOnlyTheServiceHolds()
        {
            WithCloud(cloud =>
            {
                var cashier = new User { UserId = Guid.NewGuid() };
                foreach (var name in new[] { "Lovelace", "Hopper" })
                    cloud.Members.Add(Tuple.Create(new Member { CustomerId = Guid.NewGuid(), LastName = name, Phone = "555-0100" }, "secret", 0));
                var till = Manager(new List<User> { cashier });
                // Looking up the first member by id is what leaves it in the till's cache before
                // the phone search; the result itself is not used.
                till.GetCustomerByCustomerId(cloud.Members[0].Item1.CustomerId, cashier.UserId);

                var found = till.GetCustomersByPhoneNumber("555", cashier.UserId);

                // The names are sorted because the order of the search results is not part of what
                // is checked.
                Assert.Equal(new[] { "Hopper", "Lovelace" }, found.Select(c => c.LastName).OrderBy(n => n));
            });
        }

        // CustomerManager: a member the service does not know is created, not lost.
        [Fact]
        public void LegacyCreateOrUpdate_OfAMemberTheServiceDoesNotKnow_CreatesIt()
        {
            WithCloud(cloud =>
            {
                var cashier = new User { UserId = Guid.NewGuid(), ExternalCode = 12 };
                var customer = new Customer { CustomerId = Guid.NewGuid(), FirstName = "Grace", LastName = "Hopper", EmailAddress = "grace@example.com", Password = "secret" };

                // UpdateCustomer at the service faults with "Customer not found" for this unknown
                // id, and the assertions below expect the member to have been created anyway.
                Manager(new List<User> { cashier }).LegacyCreateOrUpdate(customer, cashier.UserId);

                var stored = Assert.Single(cloud.Members);
                Assert.Equal(customer.CustomerId, stored.Item1.CustomerId);
                Assert.Equal("Hopper", stored.Item1.LastName);
            });
        }

        [Fact]
        public void Redemption_BeyondTheBalance_RedeemsWhatIsLeft_AndItsVoidGivesItBack()
        {
            WithCloud(cloud =>
            {
                var customerId = Guid.NewGuid();
                var programId = Guid.NewGuid();
                // The member holds 3 in the program, less than the 5 about to be redeemed.
                cloud.Balances[Tuple.Create(customerId, programId)] = 3m;
                var loyalty = new LoyaltyManager(new MembershipService());

                // The check number 41 is the same one the void carries. With 5 requested against a
                // balance of 3, the redeemed amount is 3 and the balance ends at 0. The service
                // records the 20 passed as the gross sale.
                var redeemed = loyalty.Redeem(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), customerId, programId, 41, 12, 5m, 20m);

                Assert.True(redeemed.Succeeded);
                Assert.Equal(LoyaltyTransactionState.RedeemSuccess, redeemed.TransactionState);
                Assert.Equal(3m, redeemed.Amount);
                Assert.Equal(20m, cloud.LastGrossSale);
                Assert.Equal(0m, cloud.Balances[Tuple.Create(customerId, programId)]);

                // The void returns the redemption's reference and authorization codes. The service
                // gives back the 3 recorded under that reference, restoring the balance to 3.
                var voided = loyalty.VoidRedeem(new LoyaltyTransaction { CustomerId = customerId, ProgramId = programId, CheckNumber = 41, ReferenceCode = redeemed.ReferenceCode, AuthorizationCode = redeemed.AuthorizationCode, Amount = redeemed.Amount });

                Assert.Equal(LoyaltyTransactionState.VoidSuccess, voided.TransactionState);
                Assert.Equal(3m, cloud.Balances[Tuple.Create(customerId, programId)]);
            });
        }
    }
}
