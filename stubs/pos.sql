-- Stand-in for the POS system's database: only the tables and columns that Data Archiver reads
-- and writes, one trigger, and a few rows so that every step of a run has something to do.
-- Loaded into an empty schema (stubs/pos-db.sh loads it as `pos`). Branch 10 is the main branch.
-- POS sales of branch 10 between 2024-01-01 and 2024-01-31 (terminalno > 0) are what a run on
-- that range deletes. The back-end sale (terminalno 0), sales of other dates and of branch 11 stay.

CREATE TABLE `config` (`particular` VARCHAR(50) NOT NULL PRIMARY KEY, `value` VARCHAR(50) NOT NULL);
INSERT INTO `config` VALUES ('version', '3.1'), ('branchid', '10');

CREATE TABLE `branch` (`wid` INT NOT NULL PRIMARY KEY, `name` VARCHAR(100) NOT NULL, `sqlpassword` VARCHAR(100) NOT NULL);
INSERT INTO `branch` VALUES (10, 'Main', 'main10'), (11, 'North', 'north11'), (12, 'South', 'south12');

CREATE TABLE `terminal` (`wid` INT NOT NULL, `branchid` INT NOT NULL, `sqlpassword` VARCHAR(100) NOT NULL);
INSERT INTO `terminal` VALUES (1, 10, 'term10a'), (2, 10, 'term10b'), (1, 11, 'term11a');

CREATE TABLE `product` (`wid` INT NOT NULL PRIMARY KEY, `show` TINYINT NOT NULL DEFAULT 1);
INSERT INTO `product` VALUES (1, 1), (2, 1), (3, 1), (4, 1), (5, 1), (6, 0);

CREATE TABLE `saleshead` (`wid` BIGINT NOT NULL PRIMARY KEY, `branchid` INT NOT NULL, `terminalno` INT NOT NULL,
    `date` DATETIME NOT NULL, `show` TINYINT NOT NULL DEFAULT 1, `status` TINYINT NOT NULL DEFAULT 1);
CREATE TABLE `saleshead_posd` LIKE `saleshead`;
CREATE TABLE `salesdetail` (`headid` BIGINT NOT NULL, `productid` INT NOT NULL, `quantity` DECIMAL(12,2) NOT NULL,
    `bigquantity` DECIMAL(12,2) NOT NULL DEFAULT 1, `addbackqty` DECIMAL(12,2) NOT NULL DEFAULT 0,
    `addbackbigqty` DECIMAL(12,2) NOT NULL DEFAULT 1);
CREATE TABLE `salesdetail_posd` LIKE `salesdetail`;
INSERT INTO `saleshead` VALUES
    (1001, 10, 1, '2024-01-05 10:00:00', 1, 1),
    (1002, 10, 2, '2024-01-20 15:30:00', 1, 1),
    (1003, 10, 0, '2024-01-10 09:00:00', 1, 1),
    (1004, 10, 1, '2024-02-15 11:00:00', 1, 1),
    (1101, 11, 1, '2024-01-06 12:00:00', 1, 1);
INSERT INTO `salesdetail` VALUES
    (1001, 2, 10, 1, 0, 1), (1001, 3, 4, 1, 0, 1),
    (1002, 2, 5, 1, 0, 1), (1002, 4, 2, 1, 1, 1),
    (1003, 3, 6, 1, 0, 1),
    (1004, 2, 3, 1, 0, 1),
    (1101, 2, 8, 1, 0, 1);
INSERT INTO `saleshead_posd` SELECT * FROM `saleshead` WHERE `wid` IN (1001, 1002, 1101);
INSERT INTO `salesdetail_posd` SELECT * FROM `salesdetail` WHERE `headid` IN (1001, 1002, 1101);

CREATE TABLE `collectionhead` (`wid` BIGINT NOT NULL PRIMARY KEY, `branchid` INT NOT NULL, `date` DATETIME NOT NULL);
CREATE TABLE `collectionhead_posd` LIKE `collectionhead`;
INSERT INTO `collectionhead` VALUES (2001, 10, '2024-01-05 10:05:00'), (2002, 10, '2024-03-01 10:00:00'), (2003, 11, '2024-01-05 10:00:00');
INSERT INTO `collectionhead_posd` VALUES (2001, 10, '2024-01-05 10:05:00'), (2003, 11, '2024-01-05 10:00:00');

CREATE TABLE `posxyzread` (`wid` BIGINT NOT NULL PRIMARY KEY, `branchid` INT NOT NULL, `terminalno` INT NOT NULL, `date` DATETIME NOT NULL);
INSERT INTO `posxyzread` VALUES (3001, 10, 1, '2024-01-31 23:00:00'), (3002, 10, 0, '2024-01-15 20:00:00'), (3003, 11, 1, '2024-01-15 20:00:00');

CREATE TABLE `purchasereceivehead` (`wid` BIGINT NOT NULL PRIMARY KEY, `branchid` INT NOT NULL, `receivedate` DATETIME NOT NULL,
    `show` TINYINT NOT NULL DEFAULT 1, `status` TINYINT NOT NULL DEFAULT 1);
CREATE TABLE `purchasereceivedetail` (`headid` BIGINT NOT NULL, `productid` INT NOT NULL, `quantity` DECIMAL(12,2) NOT NULL,
    `bigquantity` DECIMAL(12,2) NOT NULL DEFAULT 1);
INSERT INTO `purchasereceivehead` VALUES (1, 10, '2023-12-01 08:00:00', 1, 1), (2, 11, '2023-12-01 08:00:00', 1, 1);
INSERT INTO `purchasereceivedetail` VALUES (1, 2, 100, 1), (1, 3, 50, 2), (1, 4, 40, 1), (1, 5, 7, 1), (2, 2, 60, 1), (2, 5, 5, 1);

CREATE TABLE `purchasereturnhead` (`wid` BIGINT NOT NULL PRIMARY KEY, `branchid` INT NOT NULL, `orderdate` DATETIME NOT NULL,
    `show` TINYINT NOT NULL DEFAULT 1, `status` TINYINT NOT NULL DEFAULT 1);
CREATE TABLE `purchasereturndetail` LIKE `purchasereceivedetail`;
INSERT INTO `purchasereturnhead` VALUES (1, 10, '2023-12-05 08:00:00', 1, 1);
INSERT INTO `purchasereturndetail` VALUES (1, 2, 5, 1);

CREATE TABLE `damagehead` (`wid` BIGINT NOT NULL PRIMARY KEY, `branchid` INT NOT NULL, `date` DATETIME NOT NULL,
    `show` TINYINT NOT NULL DEFAULT 1, `status` TINYINT NOT NULL DEFAULT 1);
CREATE TABLE `damagedetail` LIKE `purchasereceivedetail`;
INSERT INTO `damagehead` VALUES (1, 10, '2023-12-10 08:00:00', 1, 1);
INSERT INTO `damagedetail` VALUES (1, 3, 2, 1);

CREATE TABLE `stockdeliveryhead` (`wid` BIGINT NOT NULL PRIMARY KEY, `frombranchid` INT NOT NULL, `tobranchid` INT NOT NULL,
    `deliverydate` DATETIME NOT NULL, `show` TINYINT NOT NULL DEFAULT 1, `status` TINYINT NOT NULL DEFAULT 1);
CREATE TABLE `stockdeliverydetail` (`headid` BIGINT NOT NULL, `productid` INT NOT NULL, `quantity` DECIMAL(12,2) NOT NULL,
    `bigquantity` DECIMAL(12,2) NOT NULL DEFAULT 1, `recvqty` DECIMAL(12,2) NOT NULL DEFAULT 0);
INSERT INTO `stockdeliveryhead` VALUES (1, 10, 11, '2023-12-15 08:00:00', 1, 1);
INSERT INTO `stockdeliverydetail` VALUES (1, 4, 10, 1, 10);

CREATE TABLE `productinventoryadjust` (`id` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `wid` BIGINT NOT NULL, `productid` INT NOT NULL,
    `beforechangedqty` DECIMAL(12,2) NOT NULL DEFAULT 0, `changedquantity` DECIMAL(12,2) NOT NULL DEFAULT 0,
    `datecreated` DATETIME NOT NULL, `userid` INT NOT NULL DEFAULT 0, `branchid` INT NOT NULL,
    `istransfer` TINYINT NOT NULL DEFAULT 0, `status` TINYINT NOT NULL DEFAULT 1, `memo` VARCHAR(255) NOT NULL DEFAULT '');
INSERT INTO `productinventoryadjust` (`wid`, `productid`, `beforechangedqty`, `changedquantity`, `datecreated`, `userid`, `branchid`, `istransfer`, `status`, `memo`)
    VALUES (100000000000001, 4, 30, 3, '2023-12-20 08:00:00', 1, 10, 0, 1, 'count');

-- Stock as the movements above give it. Product 5 has no row for branch 10 yet.
CREATE TABLE `productbranchinventory` (`branchid` INT NOT NULL, `productid` INT NOT NULL, `inv` DECIMAL(12,2) NOT NULL DEFAULT 0,
    `date` DATETIME NOT NULL, PRIMARY KEY (`branchid`, `productid`));
INSERT INTO `productbranchinventory` VALUES
    (10, 2, 77, '2024-02-15 11:00:00'), (10, 3, 88, '2024-02-15 11:00:00'), (10, 4, 32, '2024-02-15 11:00:00'),
    (11, 2, 52, '2024-02-15 11:00:00'), (11, 3, 0, '2024-02-15 11:00:00'), (11, 4, 10, '2024-02-15 11:00:00'), (11, 5, 5, '2024-02-15 11:00:00');

CREATE TABLE `productinventorylog` (`productid` INT NOT NULL, `branchid` INT NOT NULL, `date` DATETIME NOT NULL,
    `qty` DECIMAL(12,2) NOT NULL, `newinv` DECIMAL(12,2) NOT NULL, `type` INT NOT NULL, `referencewid` BIGINT NOT NULL);

CREATE TABLE `producttransactionsummary` (`id` INT NOT NULL AUTO_INCREMENT PRIMARY KEY, `branchid` INT NOT NULL, `date` DATETIME NOT NULL,
    `productid` INT NOT NULL, `purchasereceive` DECIMAL(12,2) NOT NULL DEFAULT 0, `purchasereturn` DECIMAL(12,2) NOT NULL DEFAULT 0,
    `sales` DECIMAL(12,2) NOT NULL DEFAULT 0, `salesreturn` DECIMAL(12,2) NOT NULL DEFAULT 0, `stockdelivery` DECIMAL(12,2) NOT NULL DEFAULT 0,
    `stockreceive` DECIMAL(12,2) NOT NULL DEFAULT 0, `adjust_inc` DECIMAL(12,2) NOT NULL DEFAULT 0, `adjust_dec` DECIMAL(12,2) NOT NULL DEFAULT 0,
    `damage` DECIMAL(12,2) NOT NULL DEFAULT 0);

-- What the POS system sends to the main branch.
CREATE TABLE `sync` (`tablename` VARCHAR(100) NOT NULL, `wid` BIGINT NOT NULL, `branchid` INT NOT NULL);

DELIMITER $$
CREATE TRIGGER `saleshead_after_delete` AFTER DELETE ON `saleshead` FOR EACH ROW
BEGIN
    INSERT INTO `sync` (`tablename`, `wid`, `branchid`) VALUES ('saleshead', OLD.`wid`, OLD.`branchid`);
END $$
DELIMITER ;
