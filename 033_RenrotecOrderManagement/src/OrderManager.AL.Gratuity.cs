/*
 * Adds, removes and reports gratuities on a session's checks and applies party-size auto gratuity.
 * Public add and remove wrap private versions whose suppressSocket flag lets the auto-gratuity
 * pass make many changes quietly and send one gratuity-updated message at the end. The session
 * manager changes the check, and each method then reads the results back from the check's
 * CheckGratuities list into CheckGratuityResponse objects, copying tax lines through
 * GetCheckGratuityTaxes. Gratuity names and settings come from the shared _configuration
 * definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.CacheManagement;
using Renrotec.Common;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data;
using Renrotec.SessionManagement;
using CyvoFen.Toolbox;

namespace Renrotec.OrderManagement
{
    public partial class OrderManager
    {
        public CheckGratuityResponse AddCheckGratuity(UserSession session, Guid checkId, Guid deviceId, Guid gratuityId, decimal amount)
        {
            // Passing false lets the session manager send its own socket notification for this
            // single change.
            return AddCheckGratuity(session, checkId, deviceId, gratuityId, amount, false);
        }

        /// <summary>
        /// Builds a new CheckGratuity, hands it to the session manager and answers with the amounts
        /// read back from the check. Throws when the check is not in the session or the gratuity id
        /// is not configured.
        /// </summary>
        private CheckGratuityResponse AddCheckGratuity(UserSession session, Guid checkId, Guid deviceId, Guid gratuityId, decimal amount, bool suppressSocket)
        {
            var check = session.GetCheckById(checkId);
            if(check == null)
                throw new RenrotecInvalidCheckException(CommonResource.check_invalid_check).Throw();

            DAL.DTO.Configuration.Gratuity gratuity;
            if(!_configuration.Definitions.Gratuities.TryGetValue(gratuityId, out gratuity))
                throw new RenrotecInvalidAdjustmentException("Unknown Gratuity").Throw();

            // Both null and empty lists are replaced, so the Any and Max calls below never see
            // null.
            if(check.CheckGratuities.IsNullOrEmpty())
                check.CheckGratuities = new List<CheckGratuity>();

            // A percentage is passed in whole numbers, e.g. 18 becomes 0.18. The configured
            // gratuity.Amount used on the next line when the user may not set the amount is not
            // divided.
            if(gratuity.IsPercentage) amount /= 100;

            var newAmount = gratuity.AllowUserDefinableAmount ? amount : gratuity.Amount;
            // Next sequence number is one past the highest on the check, so an empty list gives 1
            // and entries numbered 1 and 4 give 5.
            var seq = check.CheckGratuities.Any() ? check.CheckGratuities.Max(cg => cg.CheckGratuitySequenceNumber) : 0;
            var checkGratuity = new CheckGratuity
            {
                CheckGratuityId = Guid.NewGuid(),
                GratuityId = gratuity.GratuityId,
                Name = gratuity.Name,
                CheckId = checkId,
                ApplyAmount = newAmount,
                IsTaxable = !gratuity.Taxes.IsNullOrEmpty(),
                IsAutoGratuity = gratuity.IsAutoGratuity,
                CheckGratuitySequenceNumber = seq + 1
            };

            sessionManager.AddGratuityToCheck(session, check, deviceId, checkGratuity, suppressSocket);

            // GratuityAmount and GratuityTaxAmount are read from the check after the session
            // manager call, so this relies on that call having added the entry with this new id.
            var calculatedGratuity = check.CheckGratuities.FirstOrDefault(cg => cg.CheckGratuityId == checkGratuity.CheckGratuityId);

            var CheckGratuityTax = check.CheckGratuities.Where(o => o.CheckGratuityId == calculatedGratuity.CheckGratuityId).SingleOrDefault();

            return new CheckGratuityResponse
            {
                CheckGratuityId = calculatedGratuity.CheckGratuityId,
                Name = gratuity.Name,
                GratuityId = calculatedGratuity.GratuityId,
                CheckId = check.CheckId,
                GratuityAmount = calculatedGratuity.GratuityAmount,
                GratuityTaxAmount = calculatedGratuity.GratuityTaxAmount,
                OriginatingDeviceId = deviceId,
                CheckGratuityTaxes = GetCheckGratuityTaxes(CheckGratuityTax)
            };
        }

        /// <summary>
        /// Lists every gratuity on the check with its current amounts and tax lines. Returns null
        /// when the session is unknown, throws when the check is unknown and gives an empty list
        /// when the check has no gratuities.
        /// </summary>
        public List<CheckGratuityResponse> GetUpdatedCheckGratuityAmount(Guid sessionId, Guid checkId, Guid deviceId)
        {
            var session = sessionManager.GetUserSession(sessionId);
            if(session == null)
                return null;

            var check = session.GetCheckById(checkId);
            if(check == null)
                throw new RenrotecInvalidCheckException(CommonResource.check_invalid_check).Throw();

            var gratuities = new List<CheckGratuityResponse>();
            foreach(var checkGratuity in check.CheckGratuities ?? Enumerable.Empty<CheckGratuity>())
            {
                gratuities.Add(
                    new CheckGratuityResponse
                    {
                        CheckGratuityId = checkGratuity.CheckGratuityId,
                        Name = checkGratuity.Name,
                        GratuityId = checkGratuity.GratuityId,
                        CheckId = check.CheckId,
                        GratuityAmount = checkGratuity.GratuityAmount,
                        GratuityTaxAmount = checkGratuity.GratuityTaxAmount,
                        OriginatingDeviceId = deviceId,
                        CheckGratuityTaxes = GetCheckGratuityTaxes(checkGratuity)
                    });
            }

            return gratuities;
        }

        /// <summary>
        /// Copies each tax line into a new CheckGratuityTax with the same id, tax id, tax,
        /// forgiven, owed and rate values. Expects CheckGratuityTaxes to be non-null.
        /// </summary>
        private List<CheckGratuityTax> GetCheckGratuityTaxes(CheckGratuity checkGratuity)
        {
            var checkGratuityTaxes = new List<CheckGratuityTax>();
            foreach(var checkGratuityTax in checkGratuity.CheckGratuityTaxes)
            {
                CheckGratuityTax cgTax = new CheckGratuityTax
                {
                    CheckGratuityTaxId = checkGratuityTax.CheckGratuityTaxId
                };
                cgTax.TaxId = checkGratuityTax.TaxId;
                cgTax.Tax = checkGratuityTax.Tax;
                cgTax.Forgiven = checkGratuityTax.Forgiven;
                cgTax.Owed = checkGratuityTax.Owed;
                cgTax.TaxRate = checkGratuityTax.TaxRate;
                checkGratuityTaxes.Add(cgTax);
            }

            return checkGratuityTaxes;
        }

        public List<CheckGratuityResponse> RemoveCheckGratuity(UserSession session, Guid checkId, Guid deviceId, Guid checkGratuityId)
        {
            return RemoveCheckGratuity(session, checkId, deviceId, checkGratuityId, false);
        }

        /// <summary>
        /// Removes one gratuity through the session manager, then lists the gratuities left on the
        /// check. Each remaining gratuity's name is looked up by indexer in the configured
        /// definitions, so each must still be defined there.
        /// </summary>
        private List<CheckGratuityResponse> RemoveCheckGratuity(UserSession session, Guid checkId, Guid deviceId, Guid checkGratuityId, bool suppressSocket)
        {
            var check = session.GetCheckById(checkId);
            if(check == null)
                throw new RenrotecInvalidCheckException(CommonResource.check_invalid_check).Throw();

            sessionManager.RemoveGratuityFromCheck(session, check, deviceId, checkGratuityId, suppressSocket);

            return check.CheckGratuities.Select(cg => new CheckGratuityResponse()
            {
                CheckGratuityId = cg.CheckGratuityId,
                Name = _configuration.Definitions.Gratuities[cg.GratuityId].Name,
                GratuityId = cg.GratuityId,
                CheckId = check.CheckId,
                GratuityAmount = cg.GratuityAmount,
                GratuityTaxAmount = cg.GratuityTaxAmount,
                OriginatingDeviceId = deviceId,
                CheckGratuityTaxes = GetCheckGratuityTaxes(cg)
            }).ToList();
        }

        /// <summary>
        /// Collects gratuity responses for every check referenced by the adjustments; Distinct
        /// means a check shared by several adjustments is listed once, and adjustments with an
        /// empty CheckId are ignored.
        /// </summary>
        public List<CheckGratuityResponse> GetGratuityResponsesForAdjustments(UserSession session, Guid deviceId, List<OrderAdjustment> adjustments)
        {
            var ret = new List<CheckGratuityResponse>();
            foreach(var checkId in adjustments.Where(w => w.CheckId != Guid.Empty).Select(s => s.CheckId).Distinct())
            {
                var check = session.GetCheckById(checkId);
                if(check == null)
                    throw new RenrotecInvalidCheckException(CommonResource.check_invalid_check).Throw();

                ret.AddRange((check.CheckGratuities ?? Enumerable.Empty<CheckGratuity>()).Select(cg => new CheckGratuityResponse()
                {
                    CheckGratuityId = cg.CheckGratuityId,
                    Name = _configuration.Definitions.Gratuities[cg.GratuityId].Name,
                    GratuityId = cg.GratuityId,
                    CheckId = check.CheckId,
                    GratuityAmount = cg.GratuityAmount,
                    GratuityTaxAmount = cg.GratuityTaxAmount,
                    OriginatingDeviceId = deviceId,
                    CheckGratuityTaxes = GetCheckGratuityTaxes(cg)
                }).ToList());
            }

            return ret;
        }

        /// <summary>
        /// Replaces auto gratuities on the affected checks with the one that fits the party size.
        /// Errors in that work are logged and swallowed, yet session tax is always recalculated
        /// afterwards.
        /// </summary>
        public void AddAutoGratuityToChecks(UserSession us, Guid deviceId, IEnumerable<Guid> affectedCheckIds)
        {
            Log.DebugFormat("Checking for auto gratuity on sessionId {0}, for {1}", us.SessionId, us.NumberInParty);
            if(affectedCheckIds.IsNullOrEmpty())
                return;
            if(!us.HasOpenChecks)
                return;

            // If registering the server device throws, changes are attributed to the system user
            // id instead.
            var serverDeviceId = SystemSettings.RenrotecSystemUserId;
            try
            {
                serverDeviceId = RegisterServerDevice();
            }
            catch(Exception)
            {
                Log.DebugFormat("Problem registering service device");
            }

            var updateTotal = false;
            try
            {
                Guid areaId;
                // An unknown location falls back to Guid.Empty, so only definitions whose
                // ApplicableArea contains Guid.Empty match.
                var loc = _configuration.Restaurant.Locations.GetValueOrDefault(us.LocationId);
                if(loc != null) areaId = loc.AreaId;
                else areaId = Guid.Empty;

                //Get All applicable gratuities
                var allAreaAutoGratuityDefinitions = _configuration.Definitions.Gratuities.Values.Where(g => g.IsAutoGratuity && g.ApplicableArea.Contains(areaId)).OrderBy(o => o.PrecedenceLevel).ToList();
                if(allAreaAutoGratuityDefinitions.Any())
                {
                    // Picks the definition with the highest GuestCountTrigger not above the party
                    // size, e.g. triggers 6 and 10 with a party of 8 give the 6. Ties prefer
                    // non-percentage (false sorts first), then the larger Amount; LINQ sorting is
                    // stable, so PrecedenceLevel from the earlier sort breaks any remaining tie.
                    var applicableGratuity = allAreaAutoGratuityDefinitions.Where(g => us.NumberInParty >= g.GuestCountTrigger).OrderByDescending(o => o.GuestCountTrigger).ThenBy(o => o.IsPercentage).ThenByDescending(o => o.Amount).FirstOrDefault();


                    //Get candidate checks
                    var changedChecks = from o in us.Checks where affectedCheckIds.Contains(o.CheckId) select o;

                    // Auto gratuity ids are taken from the master check and removal is attempted
                    // on each affected check, so any earlier auto gratuity is cleared before a new
                    // one is chosen.
                    if(!us.MasterCheck.CheckGratuities.IsNullOrEmpty())
                    {
                        var autoGratuities = us.MasterCheck.CheckGratuities.Where(g => g.IsAutoGratuity).Select(v => v.CheckGratuityId).ToList();
                        foreach(var checkGratuityId in autoGratuities)
                        {
                            foreach(var check in changedChecks)
                            {
                                Log.DebugFormat("Auto gratuity removing CheckGratuityId {0}", checkGratuityId);
                                RemoveCheckGratuity(us, check.CheckId, serverDeviceId, checkGratuityId, true);
                                updateTotal = true;
                            }
                        }
                    }

                    if(applicableGratuity != null)
                    {
                        foreach(var check in changedChecks)
                        {
                            // Skips checks that still carry an auto gratuity, so one check never
                            // gets two.
                            if(check.CheckGratuities == null || !check.CheckGratuities.Any(g => g.IsAutoGratuity))
                            {
                                Log.DebugFormat("Auto gratuity adding gratuityId '{0}' for party size {1}, gratuityId={2}", applicableGratuity.Name, us.NumberInParty, applicableGratuity.GratuityId);
                                // Passes the configured Amount. When AllowUserDefinableAmount is
                                // false the definition's own Amount is used anyway.
                                AddCheckGratuity(us, check.CheckId, serverDeviceId, applicableGratuity.GratuityId, applicableGratuity.Amount, true);
                                updateTotal = true;
                                AddGratuityAuditLog(us, check);
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Error("Error with auto gratuity.", ex);
            }
            // Runs even when nothing changed or an error was logged.
            sessionManager.UpdateTaxForSession(us.SessionId, serverDeviceId);
            // The add and remove calls above suppressed their socket messages, so one
            // GratuityChanged message covers them all, sent from the server device.
            if(updateTotal)
            {
                Log.DebugFormat("Device {0} caused gratuity changed. Sending socket from server device {1}", deviceId, serverDeviceId);
                SocketMessageHandler.SendGratuityUpdatedMessage(sessionManager, new OrderItemEventDetail<CheckChangedEventType>(us, serverDeviceId, CheckChangedEventType.GratuityChanged));
            }
        }
    }
}
