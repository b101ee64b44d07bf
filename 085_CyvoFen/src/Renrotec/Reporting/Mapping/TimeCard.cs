/*
 * Converts a data-layer time-clock graph into reporting objects: time cards hold punches, and each
 * punch may carry a declared tip with tip adjustments, punch adjustments and break notifications.
 * MapTimeCards walks the dictionary and hands each card's punches to MapPunches, which sends each
 * optional child collection to its own mapper. Null items in every collection are skipped, and
 * null child collections leave the matching reporting property unset. Date fields pass through
 * ToDateTimeOffsetSafely, and type codes are cast to reporting enums by numeric value.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO.TimeClock;
using CyvoFen.Reporting.BI.DTO;
using TimeCardBI = CyvoFen.Reporting.BI.DTO.TimeClock.TimeCard;
using PunchBI = CyvoFen.Reporting.BI.DTO.TimeClock.Punch;
using PunchDTO = Renrotec.DAL.DTO.TimeClock.Punch;
using PunchAdjustmentBI = CyvoFen.Reporting.BI.DTO.TimeClock.PunchAdjustment;
using PunchAdjustmentDTO = Renrotec.DAL.DTO.TimeClock.PunchAdjustment;
using BreakNotificationBI = CyvoFen.Reporting.BI.DTO.TimeClock.BreakNotification;
using BreakNotificationDTO = Renrotec.DAL.DTO.TimeClock.BreakNotification;
using TipBI = CyvoFen.Reporting.BI.DTO.TimeClock.Tip;
using TipAdjustmentBI = CyvoFen.Reporting.BI.DTO.TimeClock.TipAdjustment;
using TipAdjustmentDTO = Renrotec.DAL.DTO.TimeClock.TipAdjustment;
using Notification = Renrotec.DAL.DTO.TimeClock.NotificationType;
using BreakAlertType = CyvoFen.Reporting.BI.DTO.TimeClock.BreakAlertType;
using TimeCardDTO = Renrotec.DAL.DTO.TimeClock.TimeCard;

namespace Renrotec.Reporting.Mapping
{
    public static class TimeCard
    {
        /// <summary>
        /// Extension method. Output keys are the input keys, so a card stays findable by the same
        /// Guid. Entries with a null value are dropped; for example, three entries with one null
        /// give a two-entry result. Add cannot hit a duplicate key here, because the source
        /// dictionary's keys are already unique.
        /// </summary>
        public static Dictionary<Guid, TimeCardBI> MapTimeCards(this Dictionary<Guid, TimeCardDTO> timeCards)
        {
            Dictionary<Guid, TimeCardBI> mappedTimeCards = new Dictionary<Guid, TimeCardBI>();
            foreach (var timeCard in timeCards)
            {
                if (timeCard.Value != null)
                {
                    // The four period date fields are converted through ToDateTimeOffsetSafely,
                    // while hour totals and user fields are copied as they are.
                    TimeCardBI mappedTimeCard = new TimeCardBI
                    {
                        PeriodEndBusinessDate = timeCard.Value.PeriodEndBusinessDate.ToDateTimeOffsetSafely(),
                        PeriodStartBusinessDate = timeCard.Value.PeriodStartBusinessDate.ToDateTimeOffsetSafely(),
                        PeriodStartDateTime = timeCard.Value.PeriodStartDateTime.ToDateTimeOffsetSafely(),
                        PeriodEndDateTime = timeCard.Value.PeriodEndDateTime.ToDateTimeOffsetSafely(),
                        RegularHours = timeCard.Value.RegularHours,
                        OvertimeHours = timeCard.Value.OvertimeHours,
                        DoubleOvertimeHours = timeCard.Value.DoubleOvertimeHours,
                        UserId = timeCard.Value.UserId,
                        UserName = timeCard.Value.UserName
                    };
                    // When the card has no punch list, Punches is not assigned and keeps whatever
                    // value the reporting type gives it.
                    if (timeCard.Value.Punches != null)
                    {
                        mappedTimeCard.Punches = MapPunches(timeCard.Value.Punches);
                    }
                    mappedTimeCards.Add(timeCard.Key, mappedTimeCard);
                }
            }
            return mappedTimeCards;
        }

        /// <summary>
        /// Public, so punches can be mapped without a time card. Null punches are skipped, so the
        /// result can be shorter than the input and its indexes need not line up with the source.
        /// The input sequence itself must not be null.
        /// </summary>
        public static List<PunchBI> MapPunches(IEnumerable<PunchDTO> punches)
        {
            List<PunchBI> mappedPunches = new List<PunchBI>();
            foreach (var punch in punches)
            {
                if (punch != null)
                {
                    // BreakType and PunchType are cast by numeric value, so the data-layer and
                    // reporting enums must share numbering.
                    PunchBI mappedPunch = new PunchBI
                    {
                        BreakType = (CyvoFen.Reporting.BI.DTO.TimeClock.BreakType)punch.BreakType,
                        PunchId = punch.PunchId,
                        PunchDateTime = punch.PunchDateTime.ToDateTimeOffsetSafely(),
                        PunchBusinessDate = punch.PunchBusinessDate.ToDateTimeOffsetSafely(),
                        PunchByUserId = punch.PunchByUserId,
                        DeletedByUserId = punch.DeletedByUserId,
                        Deleted = punch.Deleted,
                        JobId = punch.JobId,
                        PunchType = (CyvoFen.Reporting.BI.DTO.TimeClock.PunchType)punch.PunchType
                    };
                    // Each child is mapped only when present. A missing child leaves the reporting
                    // property at its initial value rather than an empty object.
                    if (punch.DeclaredTip != null)
                    {
                        mappedPunch.DeclaredTip = MapTip(punch.DeclaredTip);
                    }
                    if (punch.Adjustments != null)
                    {
                        mappedPunch.Adjustments = MapAdjustments(punch.Adjustments);
                    }
                    if (punch.BreakNotifications != null)
                    {
                        // The parent punch's id is passed in because the notification mapper
                        // stamps it on every notification instead of reading an id from the
                        // notification.
                        mappedPunch.BreakNotifications = MapBreakNotifications(punch.BreakNotifications, punch.PunchId);
                    }
                    mappedPunches.Add(mappedPunch);
                }
            }
            return mappedPunches;
        }

        /// <summary>
        /// Skips null notifications. Each mapped notification takes its PunchId from the argument,
        /// and a null Message becomes an empty string so the output never carries a null message.
        /// </summary>
        private static List<BreakNotificationBI> MapBreakNotifications(List<BreakNotificationDTO> breakNotifications, Guid punchId)
        {
            List<BreakNotificationBI> mappedBreakNotifications = new List<BreakNotificationBI>();
            foreach (var notification in breakNotifications)
            {
                if (notification != null)
                {
                    BreakNotificationBI mappedBreakNotification = new BreakNotificationBI
                    {
                        AcknowledgedByManager = notification.AcknowledgedByManager,
                        AcknowledgedByUser = notification.AcknowledgedByUser,
                        PunchId = punchId,
                        Message = notification.Message ?? String.Empty,
                        Schedule = notification.Schedule,
                        UserId = notification.UserId,
                        TimeStamp = notification.TimeStamp,
                        BreakId = notification.BreakId,
                        BreakName = notification.BreakName,
                        BreakType = (CyvoFen.Reporting.BI.DTO.TimeClock.BreakType)notification.BreakType
                    };
                    // The three known notification types are matched by name to their
                    // BreakAlertType counterparts. Any other value leaves AlertType at its
                    // default, and the notification is still added.
                    if (notification.NotificationType.Equals(Notification.ScheduleStartNotification))
                    {
                        mappedBreakNotification.AlertType = BreakAlertType.ScheduleStartNotification;
                    }
                    else if (notification.NotificationType.Equals(Notification.ScheduleEndNotification))
                    {
                        mappedBreakNotification.AlertType = BreakAlertType.ScheduleEndNotification;
                    }
                    else if (notification.NotificationType.Equals(Notification.UnScheduledNotification))
                    {
                        mappedBreakNotification.AlertType = BreakAlertType.UnScheduledNotification;
                    }
                    mappedBreakNotifications.Add(mappedBreakNotification);
                }
            }
            return mappedBreakNotifications;
        }

        /// <summary>
        /// Called only with a non-null tip. The tip adjustment list is mapped only when present;
        /// otherwise TipAdjustments is left unset.
        /// </summary>
        private static TipBI MapTip(Tip declaredTip)
        {
            TipBI mappedDeclaredTip = new TipBI
            {
                PunchId = declaredTip.PunchId,
                TipAmount = declaredTip.TipAmount,
                TipBusinessDate = declaredTip.TipBusinessDate.ToDateTimeOffsetSafely(),
                TipByUserId = declaredTip.TipByUserId,
                TipDateTime = declaredTip.TipDateTime.ToDateTimeOffsetSafely(),
                TipId = declaredTip.TipId
            };
            if (declaredTip.TipAdjustments != null)
            {
                mappedDeclaredTip.TipAdjustments = MapTipAdjustments(declaredTip.TipAdjustments);
            }
            return mappedDeclaredTip;
        }

        /// <summary>
        /// Skips null adjustments and copies the before and after amounts unchanged; only the
        /// timestamp is converted.
        /// </summary>
        private static List<TipAdjustmentBI> MapTipAdjustments(List<TipAdjustmentDTO> tipAdjustments)
        {
            List<TipAdjustmentBI> mappedTipAdjustments = new List<TipAdjustmentBI>();
            foreach (var adjustment in tipAdjustments)
            {
                if (adjustment != null)
                {
                    TipAdjustmentBI mappedTipAdjustment = new TipAdjustmentBI
                    {
                        AdjustedByUserId = adjustment.AdjustedByUserId,
                        DateTimeStamp = adjustment.DateTimeStamp.ToDateTimeOffsetSafely(),
                        TipAdjustmentId = adjustment.TipAdjustmentId,
                        TipAmountAfterAdjustment = adjustment.TipAmountAfterAdjustment,
                        TipAmountBeforeAdjustment = adjustment.TipAmountBeforeAdjustment
                    };
                    mappedTipAdjustments.Add(mappedTipAdjustment);
                }
            }
            return mappedTipAdjustments;
        }

        /// <summary>
        /// Public and, like MapPunches, drops null entries. It requires a non-null list.
        /// </summary>
        public static List<PunchAdjustmentBI> MapAdjustments(List<PunchAdjustmentDTO> adjustments)
        {
            List<PunchAdjustmentBI> mappedAdjustments = new List<PunchAdjustmentBI>();
            foreach (var adjustment in adjustments)
            {
                if (adjustment != null)
                {
                    // Two type fields come from one DTO: AdjustmentType is cast to the sales
                    // adjustment enum and PunchAdjustmentType to the time-clock one.
                    // Acknowledgment status and both break types are cast the same way, by numeric
                    // value. The before and after date and job pairs are copied side by side, so
                    // one record shows both states.
                    PunchAdjustmentBI mappedAdjustment = new PunchAdjustmentBI
                    {
                        PunchAdjustmentId = adjustment.PunchAdjustmentId,
                        PunchId = adjustment.PunchId,
                        AdjustedByUserId = adjustment.AdjustedByUserId,
                        AdjustmentReasonId = adjustment.AdjustmentReasonId,
                        AdjustmentType = (CyvoFen.Reporting.BI.DTO.Sales.Adjustments.AdjustmentType)adjustment.AdjustmentType,
                        PunchAdjustmentType = (CyvoFen.Reporting.BI.DTO.TimeClock.PunchAdjustmentType)adjustment.PunchAdjustmentType,
                        PunchDateTimeBeforeAdjustment = adjustment.PunchDateTimeBeforeAdjustment.ToDateTimeOffsetSafely(),
                        PunchDateTimeAfterAdjustment = adjustment.PunchDateTimeAfterAdjustment.ToDateTimeOffsetSafely(),
                        DateTimeStamp = adjustment.DateTimeStamp.ToDateTimeOffsetSafely(),
                        PunchDeleted = adjustment.PunchDeleted,
                        AcknowledgmentStatus = (CyvoFen.Reporting.BI.DTO.TimeClock.PunchAdjustmentAcknowledgmentStatus)adjustment.AcknowledgmentStatus,
                        BreakTypeBeforeAdjustment = (CyvoFen.Reporting.BI.DTO.TimeClock.BreakType)adjustment.BreakTypeBeforeAdjustment,
                        BreakTypeAfterAdjustment = (CyvoFen.Reporting.BI.DTO.TimeClock.BreakType)adjustment.BreakTypeAfterAdjustment,
                        JobIdBeforeAdjustment = adjustment.JobIdBeforeAdjustment,
                        JobIdAfterAdjustment = adjustment.JobIdAfterAdjustment
                    };
                    mappedAdjustments.Add(mappedAdjustment);
                }
            }
            return mappedAdjustments;
        }
    }
}
