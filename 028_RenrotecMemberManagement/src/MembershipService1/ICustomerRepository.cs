/*
 * Customer lookups by email, account or id return one Customer; lookup by phone returns a list.
 */
using System.Collections.Generic;
using Renrotec.DAL.DTO.Customer;

namespace Renrotec.MemberManagement.MembershipService1
{
    public interface ICustomerRepository
    {
        Customer GetByEmail(string email);
        Customer GetByAccount(string account);
        Customer GetById(System.Guid id);
        List<Customer> GetByPhone(string phone);
    }
}
