CREATE VIEW [dbo].[Broken] AS SELEC 1
