-- The company data the tests run on: a payer, vendors with 1099 amounts, employees, and the facility
-- tables (EIN 91-0000001 has facilities 1 and 2, EIN 92-0000002 has facility 3). E2 has two 2015 rows
-- in UPR10103 and E1 two facilities; each is still one recipient.
DELETE FROM DYNAMICS.SY01500; DELETE FROM SY00600; DELETE FROM PM00200; DELETE FROM PM00204; DELETE FROM PM30300;
DELETE FROM UPR00100; DELETE FROM UPR00102; DELETE FROM UPR10103; DELETE FROM B3900100; DELETE FROM B3920200; DELETE FROM B3980200;
INSERT INTO DYNAMICS.SY01500 VALUES (1, 'Primary', '12-3456789');
INSERT INTO SY00600 VALUES (1, 'Primary', 'Head Office', 'Ann Lee', '1 Main St', NULL, 'Fargo', 'ND', '58102', '7015550100', '7015550101');
INSERT INTO PM00200 VALUES ('ACME', 'Acme Corp', 'Bob', '2 Oak St', '', 'Fargo', 'ND', '58103', 'USA', 'US', '11-1111111', 'A-1'),
  ('MAPLE', 'Maple Ltd', 'Sue', '3 Elm Rd', '', 'Toronto', 'ON', 'M5V 2T6', 'Canada', 'CA', '22-2222222', 'A-2'),
  ('BIRCH', 'Birch LLC', 'Tom', '4 Ash Ave', '', 'Duluth', 'MN', '55802', 'USA', 'US', '33-3333333', 'A-3');
INSERT INTO PM00204 VALUES ('ACME', 2015, 2, 1, 100.125), ('ACME', 2015, 2, 3, 10), ('MAPLE', 2015, 2, 10, 40), ('MAPLE', 2015, 2, 8, 5),
  ('ACME', 2015, 3, 1, 50), ('ACME', 2015, 3, 8, 7.5), ('MAPLE', 2015, 3, 2, 12),
  ('ACME', 2015, 4, 1, 100.125), ('ACME', 2015, 4, 4, 20), ('ACME', 2015, 4, 7, 500), ('ACME', 2015, 4, 14, 30), ('MAPLE', 2015, 4, 7, 250.5),
  ('BIRCH', 2014, 4, 1, 99);
INSERT INTO UPR00100 VALUES ('E1', '111-11-1111', 'Jane', 'Q', 'Doe'), ('E2', '222-22-2222', 'Raj', 'K', 'Patel');
INSERT INTO UPR00102 VALUES ('E1', 'PRIMARY', '5 Pine St', '', '', 'Fargo', 'ND', '58104', 'USA', '', '', 'US'),
  ('E2', 'HOME', '6 Lake Dr', '', '', 'Fargo', 'ND', '58105', 'USA', '', '', 'US');
INSERT INTO UPR10103 (RPTNGYR, EMPLOYID, GROSDIST, TAMD1099, CAPTLGAIN, FEDITXWH, EMPLECTR, NTREALAP, DSTCODE1, IRASEPCB, OTAM1099, OTPC1099, TTLTDSTPC)
  VALUES (2015, 'E1', 1000, 800, 0, 160, 0, 0, 7, 1, 0, 0, 100), (2015, 'E2', 500, 500, 0, 0, 0, 0, 1, 0, 0, 0, 100),
  (2015, 'E2', 500, 500, 0, 0, 0, 0, 1, 0, 0, 0, 100);
INSERT INTO B3900100 VALUES ('1', '91-0000001'), ('2', '91-0000001'), ('3', '92-0000002');
INSERT INTO PM30300 VALUES ('V100', 'ACME', '2015-02-01', 1, 4, 1, 300), ('V101', 'ACME', '2015-05-01', 1, 4, 7, 200),
  ('V102', 'BIRCH', '2015-06-01', 1, 4, 1, 999), ('V103', 'ACME', '2015-07-01', 1, 4, 1, 50);
INSERT INTO B3920200 VALUES ('V100', 'ACME', '1'), ('V101', 'ACME', '2'), ('V102', 'BIRCH', '3'), ('V103', 'ACME', '3');
INSERT INTO B3980200 VALUES ('E1', '1'), ('E1', '2'), ('E2', '3');
