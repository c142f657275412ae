CREATE VIEW [dbo].[CustomerNames] AS SELECT [Name] FROM [dbo].[Customer]
