CREATE PROCEDURE [dbo].[ListOrders]
AS SELECT [Id], [Total] FROM [dbo].[Orders]
