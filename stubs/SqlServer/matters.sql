-- Seed for the SQL Server stand-in: the matters that SqlMatterService reads through the statements in
-- src/RenteTra.Service/App.config. MappingJson has the shape DemoMatterService answers.
CREATE TABLE Matters (
    Reference   NVARCHAR(50) PRIMARY KEY,
    Description NVARCHAR(200),
    MappingJson NVARCHAR(4000)
);

INSERT INTO Matters (Reference, Description, MappingJson) VALUES
('2017-0101 - NSW', 'Purchase - Ms R Okafor. 12 Banksia Rd, Ashfield',
 '{"ClientReference":"2017-0101 - NSW","MatterDetailDescription":"Purchase - Ms R Okafor. 12 Banksia Rd, Ashfield","PropertyDetails":[{"PropertyAddress":{"StreetNumber":"12","StreetName":"Banksia","StreetType":"Road","Suburb":"Ashfield","State":"NSW","PostCode":"2131"},"Council":"Inner West","Reason":"Purchase","PurchasePrice":"$985,000.00","SettlementDate":"30/01/2027","PropertyReferences":[{"Reference":"7/DP10452"}],"Vendors":[{"Individual":{"GivenName":"Peter","GivenName2":"","Surname":"Lindqvist"}}],"Purchasers":[{"Individual":{"GivenName":"Ruth","GivenName2":"Ada","Surname":"Okafor"}}]}]}'),
('2017-0102 - VIC', 'Sale - Mr T Nguyen. 4/88 Kerferd Rd, Albert Park',
 '{"ClientReference":"2017-0102 - VIC","MatterDetailDescription":"Sale - Mr T Nguyen. 4/88 Kerferd Rd, Albert Park","PropertyDetails":[{"PropertyAddress":{"UnitFlatShopNumber":"4","StreetNumber":"88","StreetName":"Kerferd","StreetType":"Road","Suburb":"Albert Park","State":"VIC","PostCode":"3206"},"Parish":"South Melbourne","Reason":"Sale","PurchasePrice":"$720,500.00","SettlementDate":"14/02/2027","CrownAllotment":{"Section":"17"},"Vendors":[{"Individual":{"GivenName":"Thanh","GivenName2":"","Surname":"Nguyen"}}]}]}'),
('2017-0103 - QLD', 'Purchase - Mr & Mrs K Brandt. 9 Jacaranda St, Toowong',
 '{"ClientReference":"2017-0103 - QLD","MatterDetailDescription":"Purchase - Mr & Mrs K Brandt. 9 Jacaranda St, Toowong","PropertyDetails":[{"PropertyAddress":{"StreetNumber":"9","StreetName":"Jacaranda","StreetType":"Street","Suburb":"Toowong","State":"QLD","PostCode":"4066"}}]}');
