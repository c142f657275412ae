CREATE VIEW [dbo].[Orphans] AS SELECT [Id] FROM [dbo].[Customer]
