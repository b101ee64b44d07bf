IF SCHEMA_ID(N'MELVAVEL') IS NULL
    EXEC(N'CREATE SCHEMA MELVAVEL')
GO
IF OBJECT_ID(N'dbo.OERemoteVersion', N'U') IS NULL
    CREATE TABLE dbo.OERemoteVersion (
        OERemoteVersionId int IDENTITY(1,1) NOT NULL CONSTRAINT PK_OERemoteVersion PRIMARY KEY,
        Version int NOT NULL,
        AppliedOn datetime NOT NULL
    )
GO
