namespace Renrotec.DAL.DTO
{
	/// <summary>
	/// Types of permissions available for users.
	/// </summary>
  public enum Permissions
  {
		/// <summary>
		/// WIPE card permission.
		/// </summary>
    WipeAndSwipe = 1,
		/// <summary>
		/// Can override the price of an item. 
		/// </summary>
    PriceOverride,
		/// <summary>
		/// Can party check numbers.
		/// </summary>
    SeatParty = 4,
		/// <summary>
		/// Can direct devices to different location if locaton lock is enabled.
		/// </summary>
    DeviceToLocationAssignment,
		/// <summary>
		/// Should device should be locked to a given location.
		/// </summary>
    LocationLock,
		/// <summary>
		/// Should a non-match be overridden for location assignment.
		/// </summary>
    LocationLockForce,
		/// <summary>
		/// Can comp items in a check.
		/// </summary>
    CompItem,
		/// <summary>
		/// Can void items in a check.
		/// </summary>
    VoidItem,
		/// <summary>
		/// Can discount items in a check.
		/// </summary>
    DiscountItem,
		/// <summary>
		/// Can comp a check.
		/// </summary>
    CompCheck,
		/// <summary>
		/// Can void a check.
		/// </summary>
    VoidCheck,
		/// <summary>
		/// Can discount a check.
		/// </summary>
    DiscountCheck,
		/// <summary>
		/// Can do a no sale.
		/// </summary>
    NoSale,
		/// <summary>
		/// Can do a house cash out.
		/// </summary>
    HouseCashout,
		/// <summary>
		/// Can perform a cash out.
		/// </summary>
    ServerCashout,
		/// <summary>
		/// Can settle the day.
		/// </summary>
    EndOfDay,
		/// <summary>
		/// Can do a preauth on cash ccard.
		/// </summary>
    CashPreAuth,
		/// <summary>
		/// Can load a parked transaction.
		/// </summary>
    LoadParkedChecks,
		/// <summary>
		/// Can edit application settings via properties screens.
		/// </summary>
    EditAppSettings,
		/// <summary>
		/// Can issue a gift card. 
		/// </summary>
    IssueGiftCard,
		/// <summary>
		/// Can check the status of a gift card.
		/// </summary>
    GiftCardInquiry,
		/// <summary>
		/// Can perform a reload on the gift card.
		/// </summary>
    ReloadGiftCard,
		/// <summary>
		/// Can perform a cashout on the gift card.
		/// </summary>
    CashoutGiftCard,
		/// <summary>
		/// Can clock in or out.
		/// </summary>
    ClockInOut,
		/// <summary>
		/// Can modify a punch time.
		/// </summary>
    ChangePunchInOutTime,
		/// <summary>
		/// Can use a different job code to clock in.
		/// </summary>
    ChangeClockInJob,
		/// <summary>
		/// Can change a break type.
		/// </summary>
    ChangeBreakType,
		/// <summary>
		/// Can delete a punch.
		/// </summary>
    DeletePunch,
		/// <summary>
		/// Can override a schedule.
		/// </summary>
    OverrideSchedule,
		/// <summary>
		/// Can use a time clock for any user
		/// </summary>
    UseTimeClockForAnyUser,
		/// <summary>
		/// Can perform a general refund.
		/// </summary>
    GeneralRefund,
		/// <summary>
		/// Can apply software updates.
		/// </summary>
    ApplyUpdates,
		/// <summary>
		/// Can perform an expedite.
		/// </summary>
    ExpediteOrder,
		/// <summary>
		/// Can perform an 86.
		/// </summary>
    Can86Items,
		/// <summary>
		/// Can view reports.
		/// </summary>
    ViewReports,
		/// <summary>
		/// Can change the owner of a transaction.
		/// </summary>
    ChangeSessionOwner,
		/// <summary>
		/// Can change the ownership of any transaction.
		/// </summary>
    OverrideSessionOwner,
		/// <summary>
		/// Can move a transaction from one user to another.
		/// </summary>
    MoveSession,
		/// <summary>
		/// Can void a payment.
		/// </summary>
    VoidPayments,
		/// <summary>
		/// Can reopen a transaction.
		/// </summary>
    ReopenSession,
		/// <summary>
		/// Can refund the customer their deposit.
		/// </summary>
    RefundDeposit,
		/// <summary>
		/// Can assign servers to zones.
		/// </summary>
    AssignServersToLocations,
		/// <summary>
		/// Can edit layouts.
		/// </summary>
    EditLocationLayout,
		/// <summary>
		/// Can log in with keypad.
		/// </summary>
    LoginWithKeypad,
		/// <summary>
		/// Can perform a paid out.
		/// </summary>
    PaidOut,
		/// <summary>
		/// Can perform an Takeout.
		/// </summary>
    AdvanceOrder,
		/// <summary>
		/// Can party override.
		/// </summary>
    UpdateParty,
		/// <summary>
		/// Ability to tip out.
		/// </summary>
    ManageGratuity,
		/// <summary>
		/// Ability to issue a comp card.
		/// </summary>
    IssueCompCard,
		/// <summary>
		/// Ability to launch guest facing device payment.
		/// </summary>
    LaunchGuestUIPayment,
		/// <summary>
		/// Be a part of training.
		/// </summary>
    EnlistTrainingMode,
		/// <summary>
		/// Can use pos without punchin
		/// </summary>
    UsePosWithoutTimeClock,
		/// <summary>
		/// Ability to handle delivery orders.
		/// </summary>
    DeliveryOrders,
		/// <summary>
		/// Ability to handle take out orders.
		/// </summary>
    TakeOut,
		/// <summary>
		/// Ability to save credit card on file.
		/// </summary>
    StoreCcOnFile,
		/// <summary>
		/// Ability search check.
		/// </summary>
    CheckSearch,
		/// <summary>
		/// Ability to change operation mode.
		/// </summary>
    OperationMode,
		/// <summary>
		/// Ability to edit a check.
		/// </summary>
    EditCheck,	
		/// <summary>
		/// Ability to edit tips.
		/// </summary>
		ManageTips,
    /// <summary>
    /// Ability to verify age.
    /// </summary>
    VerifyAge,
    /// <summary>
    /// Ability to print all checks.
    /// </summary>
    PrintAllChecks,
    /// <summary>
    /// Ability to print all payments.
    /// </summary>
    PrintAllPayments,
    /// <summary>
    /// Possession of this permission type indicates a user has rights to open and close their own drawer and any drawer to which they are assigned.
    /// </summary>
    /// <remarks>Development period defined permission type.</remarks>
    AllowUserOpenClose,
    /// <summary>
    /// Both functional and defunct.  Allows a User assigned to a drawer to performa a cashout on themselves.
    /// </summary>
    CashoutOwn = 66,
    /// <summary>
    /// Allows a User assigned to a drawer to performa a cashout on users that are not themselves.
    /// </summary>
    CashoutOthers = 67,
    /// <summary>
    /// Allows a User assigned to a drawer to performa a cashout on any drawer, including their own.
    /// </summary>
    CashoutEntireHouse = 68,

    /// <summary>
    /// Values up to AllowUserOpenClose are numbered implicitly from SeatParty = 4, so
    /// AllowUserOpenClose is 64. Inserting or reordering a member above changes every later stored
    /// value. Value 3 falls between PriceOverride (2) and SeatParty (4) and has no name; 65 has
    /// none either, before CashoutOwn = 66. Numbers are explicit from here on.
    /// </summary>
    DetachAllDevices = 70,
    /// <summary>
    /// Explicit values keep these stable whatever happens to the implicit members above.
    /// </summary>
    RestrictedItems = 71,
    /// <summary>
    /// Set explicitly so it does not depend on its position in the enum.
    /// </summary>
    ManageServerTeams = 72,
    /// <summary>
    /// Set explicitly so it does not depend on its position in the enum.
    /// </summary>
    OverrideLaborSchedule = 73,
    /// <summary>
    /// Set explicitly so it does not depend on its position in the enum.
    /// </summary>
    EditDeclaredTipAmount = 74,
    /// <summary>
    /// Set explicitly so it does not depend on its position in the enum.
    /// </summary>
    ViewItemSent = 75,
    /// <summary>
    /// Set explicitly so it does not depend on its position in the enum.
    /// </summary>
    ManageTipsAllPayments = 76,
    /// <summary>
    /// Value 77; 69 has no name.
    /// </summary>
    ClockOutWithoutCashout = 77,

    /// <summary>
    /// Allows operator to designate or explicitly not designate a drawer when accepting a payment.
    /// </summary>
    AssignUsersToCashDrawers = 78,
    /// <summary>
    /// Requires manual drawer assignment for all payments.
    /// </summary>
    PaymentRequireDrawerAssignment = 79,

    /// <summary>
    /// Value 81. Value 80 has no name, so it must not be reused if it is already stored.
    /// </summary>
    CashoutButton = 81,

    /// <summary>
    /// System administrator.  Designated by server deployment.
    /// </summary>
    SysAdmin = 1000,
    /// <summary>
    /// A gift card administrator.  Can create new accounts and transfer balances from one account to another, and view list of accounts.
    /// </summary>
    CreateAccounts = 1100,
    /// <summary>
    /// System administrator also.  Can give other people this designation. 
    /// </summary>
    CreateSysAdminUser = 1500,
    /// <summary>
    /// Little bit admin.  Can process gift card sales refund
    /// </summary>
    AccountAdmin = 2000,

    /// <summary>
    /// The highest value. Administrative permissions use the wide numbers from 1000 up, apart from
    /// the POS ones.
    /// </summary>
    ConceptAdministrator = 2500,

    // Permission code 64 under the name 010 uses.
    OpenClose = AllowUserOpenClose,
    // Further codes that 010 allows in training mode.
    NotClockedInPOSTransactions = 100,
    ClockOut,
    TransferCheck,
    ModifyPrices,
    PrintChecks,
    PerformDrops,
    PerformPayouts,
    HousePayouts,
    ProgPayouts,
    Drawers,
    MachineJPClear,
    PerformProgRefunds,
    ProgressiveWinPickup,
    ProgressiveMachineMove,
    ProgressiveOverride,
    ClockIn,
    Offline,
    ReportBugOrOpinion,
    PlayerSignupTransactions,
    SiteLock,
    AttendantCall,
    TransferTablePlayers,
    Assistant,
    ReissueCheck,
    Logout,
    PromosCanDoit,
    ReprintReceipt,
    TicketRedemption,
    TableRating
  }
}
