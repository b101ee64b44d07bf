CREATE TABLE MELVAVEL.Notifications (
    NotificationId uniqueidentifier NOT NULL CONSTRAINT PK_Notifications PRIMARY KEY,
    CreateDate datetime2 NOT NULL,
    PriorityLevel int NOT NULL,
    OriginatorId uniqueidentifier NOT NULL,
    ApplyType int NOT NULL,
    Version nvarchar(50) NULL,
    Comments nvarchar(max) NULL,
    ReceivedOn datetime2 NOT NULL,
    ProcessedOn datetime2 NULL
)
GO
CREATE TABLE MELVAVEL.NotificationPayloads (
    NotificationPayloadId uniqueidentifier NOT NULL CONSTRAINT PK_NotificationPayloads PRIMARY KEY,
    NotificationId uniqueidentifier NOT NULL CONSTRAINT FK_NotificationPayloads_Notifications REFERENCES MELVAVEL.Notifications (NotificationId),
    PayloadId uniqueidentifier NOT NULL,
    ContentType int NOT NULL,
    DataType int NOT NULL,
    IsIncremental bit NOT NULL,
    Status int NOT NULL,
    DownloadedOn datetime2 NULL,
    AppliedOn datetime2 NULL,
    Notes nvarchar(max) NULL
)
GO
