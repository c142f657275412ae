CREATE TABLE [dbo].[Orders]
(
    [Id] INT NOT NULL PRIMARY KEY,
    [CustomerId] INT NOT NULL REFERENCES [dbo].[Customers] ([Id]),
    [Total] DECIMAL(10, 2) NOT NULL
)
