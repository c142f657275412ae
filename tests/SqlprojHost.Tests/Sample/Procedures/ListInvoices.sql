CREATE PROCEDURE [dbo].[ListInvoices]
AS SELECT * FROM [dbo].[Invoices]
