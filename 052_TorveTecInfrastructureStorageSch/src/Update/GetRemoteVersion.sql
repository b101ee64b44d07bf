IF OBJECT_ID(N'dbo.OERemoteVersion', N'U') IS NULL
    SELECT 0 AS Version
ELSE
    SELECT ISNULL(MAX(Version), 0) AS Version FROM dbo.OERemoteVersion
