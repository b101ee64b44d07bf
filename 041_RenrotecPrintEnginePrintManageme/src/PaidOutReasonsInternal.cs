/*
 * Holds three fixed Guid identifiers that callers can compare reason ids against.
 */
using System;

namespace Renrotec.PrintEngine.PrintManagement
{
    public static class PaidOutReasonsInternal
    {
        /// <summary>
        /// These are static readonly rather than const because a Guid cannot be a compile-time
        /// constant.
        /// </summary>
        public static readonly Guid StartingBank = new Guid("853d9668-57c4-4ecb-a8ba-30b249a991ef");
        public static readonly Guid CashDrop = new Guid("4b012690-4d7a-4c3b-8990-72aef18aa95e");
        public static readonly Guid CashDeposit = new Guid("4aadad69-abad-41b0-bb2d-ebb88ab271e6");
    }
}
