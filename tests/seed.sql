DELETE FROM productlevel; DELETE FROM programproperty; DELETE FROM document; DELETE FROM docdetail;
DELETE FROM materials; DELETE FROM materialdept; DELETE FROM materialgroup;
INSERT INTO productlevel VALUES (1, 'Main store', 1, '127.0.0.1', 'inventory_online'), (2, 'Kitchen', 0, NULL, NULL), (3, 'Bar', 0, NULL, NULL);
INSERT INTO materialgroup VALUES (1, 'Dry goods');
INSERT INTO materialdept VALUES (1, 1);
INSERT INTO materials VALUES (1, 'M001', 'Flour', 1), (2, 'M002', 'Sugar', NULL);
INSERT INTO document VALUES (1, 1, 3, '2026-12-01', 1, 3, 0, 0), (2, 1, 1, '2026-12-02', 1, 2, 0, 0),
    (3, 1, 3, '2026-12-03', 1, 2, 5, 1), (4, 1, 3, '2026-12-03', 1, 3, 5, 1);
INSERT INTO docdetail VALUES (1, 1, 1, 2), (1, 1, 2, 3), (2, 1, 1, 4), (3, 1, 2, 5), (4, 1, 1, 6);
CREATE DATABASE IF NOT EXISTS inventory_online;
USE inventory_online;
source db/schema.sql;
DELETE FROM document; DELETE FROM docdetail; DELETE FROM materials;
INSERT INTO materials VALUES (1, 'M009', 'Online salt', NULL);
INSERT INTO document VALUES (2, 1, 1, '2026-12-02', 1, 2, 0, 0);
INSERT INTO docdetail VALUES (2, 1, 1, 7);
