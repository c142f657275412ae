CREATE TABLE [dbo].[Customer]
(
    [Id] INT NOT NULL PRIMARY KEY
)
