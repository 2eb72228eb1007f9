CREATE TABLE IF NOT EXISTS productlevel (ProductLevelID INT PRIMARY KEY, ProductLevelName VARCHAR(100), IsDefault TINYINT(1), IPAddress VARCHAR(100), DatabaseName VARCHAR(100));
CREATE TABLE IF NOT EXISTS programproperty (PropertyID INT PRIMARY KEY, PropertyValue VARCHAR(100));
CREATE TABLE IF NOT EXISTS document (DocumentID INT, ShopID INT, DocumentTypeID INT, DocumentDate DATE, FromInventoryID INT, ToInventoryID INT, BatchID INT, BatchShopID INT, PRIMARY KEY (DocumentID, ShopID));
CREATE TABLE IF NOT EXISTS docdetail (DocumentID INT, ShopID INT, MaterialID INT, Amount DECIMAL(12,2));
CREATE TABLE IF NOT EXISTS materials (MaterialID INT PRIMARY KEY, MaterialCode VARCHAR(50), MaterialName VARCHAR(200), MaterialDeptID INT);
CREATE TABLE IF NOT EXISTS materialdept (MaterialDeptID INT PRIMARY KEY, MaterialGroupID INT);
CREATE TABLE IF NOT EXISTS materialgroup (MaterialGroupID INT PRIMARY KEY, MaterialGroupName VARCHAR(200));
