-- Data for runs and tests, loaded after schema.sql. Sign in as admin / admin: the password is stored as
-- UserRepository.Encrypt stores it (TripleDES, key = MD5 of the SecurityKey setting MelnoLioLocalKey2026).
-- Dates follow the day the seed is loaded: one employee is 15, the schedule is for this year and week.

INSERT INTO dbo."user" (userid, username, password, firstname, lastname, email, isauthenticated, isactive, createdate,
                        ishrdistributiongroup, isschedulerdistributiongroup)
VALUES (1, 'admin', 'zgx4s8impVA=', 'System', 'Administrator', 'admin@melnolio.local', false, true, localtimestamp, true, true);

-- The administrator role with every right.
INSERT INTO dbo.userrole (userid, roleid) VALUES (1, 1);
INSERT INTO dbo.rolewiseright (roleid, rightid) SELECT 1, rightid FROM dbo.rightsmaster ORDER BY rightid;

INSERT INTO dbo.department (departmentid, departmentname, adpcode, createdon, updatedon, isactive) VALUES
    (1, 'Concessions', '000101', localtimestamp, localtimestamp, true),
    (2, 'Grounds', '000102', localtimestamp, localtimestamp, true),
    (3, 'Retail', '000103', localtimestamp, localtimestamp, true);
INSERT INTO dbo.userdepartment (userid, departmentid) VALUES (1, 1), (1, 2), (1, 3);

INSERT INTO dbo.employee (employeeid, firstname, lastname, address1, city, state, postalcode, rating, phone, ssn, dob, dateofhire,
                          maxhoursperweek, gender, adpfileno, adpstatus, isactive, iscollegestudent, homedepartment, createdon, updatedon)
VALUES
    (1, 'Ana', 'Berg', '1 Lake Rd', 'Springfield', 'VA', '22150', '1', '555-0101', '000001001', current_date - interval '34 years', current_date - interval '3 years', 40, 'F', 1001, 'A', true, false, '000101', localtimestamp, localtimestamp),
    (2, 'Ben', 'Cole', '2 Lake Rd', 'Springfield', 'VA', '22150', '1', '555-0102', '000001002', current_date - interval '27 years', current_date - interval '2 years', 40, 'M', 1002, 'A', true, false, '000101', localtimestamp, localtimestamp),
    (3, 'Cara', 'Dunn', '3 Lake Rd', 'Springfield', 'VA', '22150', '1', '555-0103', '000001003', current_date - interval '20 years', current_date - interval '1 year', 28, 'F', 1003, 'A', true, true, '000102', localtimestamp, localtimestamp),
    (4, 'Dan', 'Egan', '4 Lake Rd', 'Springfield', 'VA', '22150', '1', '555-0104', '000001004', current_date - interval '15 years 2 months', current_date - interval '30 days', 18, 'M', 1004, 'A', true, false, '000103', localtimestamp, localtimestamp),
    (5, 'Eve', 'Frost', '5 Lake Rd', 'Springfield', 'VA', '22150', '1', '555-0105', '000001005', current_date - interval '45 years', current_date - interval '8 years', 40, 'F', 1005, 'A', true, false, '000103', localtimestamp, localtimestamp);
INSERT INTO dbo.employeedepartment (employeeid, departmentid) VALUES (1, 1), (2, 1), (3, 2), (4, 3), (5, 3), (5, 1);
INSERT INTO dbo.employeebadge (badgeid, adpfileno) SELECT 'B' || adpfileno, adpfileno FROM dbo.employee ORDER BY employeeid;
-- The punch checks read the ADP work assignment of the file number (standard weekly hours); the labor analysis
-- report and the payroll export also need its active worker, hourly base pay and company code.
INSERT INTO dbo.temptblworkers (id, workerstatus, givenname, familyname1) SELECT 'W' || adpfileno, 'Active', firstname, lastname FROM dbo.employee ORDER BY employeeid;
INSERT INTO dbo.temptblbaseremunerations (id, amountvalue, currencycode, payperiodcodevalue) SELECT employeeid, 15, 'USD', 'H' FROM dbo.employee ORDER BY employeeid;
INSERT INTO dbo.temptblworkassignments (itemid, primaryindicator, payrollfilenumber, payrollgroupcode, standardhoursunitquantity, temptblworker_id, baseremuneration_id)
SELECT 'A' || adpfileno, true, adpfileno::text, 'ABC', 40, 'W' || adpfileno, employeeid FROM dbo.employee ORDER BY employeeid;
INSERT INTO dbo.season (seasonid, startdate) VALUES (1, date_trunc('year', localtimestamp) + interval '3 months');

INSERT INTO dbo.shifttiming (shifttimingid, shiftspecificationid, starttime, endtime, isactive, createdby, createdon) VALUES
    (1, 1, '07:00', '15:00', true, 1, localtimestamp), (2, 2, '11:00', '19:00', true, 1, localtimestamp),
    (3, 3, '15:00', '23:00', true, 1, localtimestamp), (4, 4, '23:00', '07:00', true, 1, localtimestamp);

-- A template for the current year per department, with two shifts each.
INSERT INTO dbo.scheduletemplate (templateid, templatename, departmentid, startdate, enddate, createdon, updatedon, isactive)
SELECT d, name || ' ' || extract(year FROM localtimestamp), d, date_trunc('year', localtimestamp),
       date_trunc('year', localtimestamp) + interval '1 year - 1 day', localtimestamp, localtimestamp, true
FROM (VALUES (1, 'Concessions'), (2, 'Grounds'), (3, 'Retail')) AS t(d, name);
INSERT INTO dbo.shift (shiftid, shiftname, templateid, shifttimingid, daysofweek, rating, displayorder, childassociationcount,
                       createdon, updatedon, isactive) VALUES
    (1, 'Stand open', 1, 1, 'Mon,Tue,Wed,Thu,Fri,Sat,Sun', '1', 1, 0, localtimestamp, localtimestamp, true),
    (2, 'Stand close', 1, 3, 'Mon,Tue,Wed,Thu,Fri,Sat,Sun', '1', 2, 0, localtimestamp, localtimestamp, true),
    (3, 'Field crew', 2, 1, 'Mon,Tue,Wed,Thu,Fri', '1', 1, 0, localtimestamp, localtimestamp, true),
    (4, 'Night crew', 2, 4, 'Fri,Sat', '1', 2, 0, localtimestamp, localtimestamp, true),
    (5, 'Shop day', 3, 2, 'Mon,Tue,Wed,Thu,Fri,Sat,Sun', '1', 1, 0, localtimestamp, localtimestamp, true),
    (6, 'Shop evening', 3, 3, 'Sat,Sun', '1', 2, 0, localtimestamp, localtimestamp, true);

-- Approved entries from yesterday to tomorrow, on the shift's times.
INSERT INTO dbo.proposedscheduleentry (shiftid, userid, employeeid, startdate, enddate, isapproved, createdate)
SELECT e.shiftid, 1, e.employeeid, current_date + e.day + t.starttime,
       current_date + e.day + t.endtime + CASE WHEN t.endtime < t.starttime THEN interval '1 day' ELSE interval '0' END, true, localtimestamp
FROM (VALUES (1, 1, -1), (1, 2, 0), (2, 1, 1), (3, 3, -1), (3, 3, 0), (5, 4, -1), (5, 5, 0), (2, 5, 1)) AS e(shiftid, employeeid, day)
JOIN dbo.shift s ON s.shiftid = e.shiftid JOIN dbo.shifttiming t ON t.shifttimingid = s.shifttimingid
ORDER BY e.day, e.shiftid;
UPDATE dbo.shift s SET childassociationcount = (SELECT count(*) FROM dbo.proposedscheduleentry p WHERE p.shiftid = s.shiftid);

-- Yesterday's punches of the scheduled employees.
INSERT INTO dbo.punch (employeeid, punchdirection, punchdatetime, departmentid, username) VALUES
    (1, 'IN', current_date - 1 + time '06:56', 1, 'admin'), (1, 'OUT', current_date - 1 + time '15:04', 1, 'admin'),
    (3, 'IN', current_date - 1 + time '07:10', 2, 'admin'), (3, 'OUT', current_date - 1 + time '14:30', 2, 'admin'),
    (4, 'IN', current_date - 1 + time '10:58', 3, 'admin'), (4, 'OUT', current_date - 1 + time '17:00', 3, 'admin');

INSERT INTO dbo.equipmentcategory (categoryid, categoryname, isfinite, createdon, isactive) VALUES
    (1, 'Radios', false, localtimestamp, true), (2, 'Uniform shirts', true, localtimestamp, true);
INSERT INTO dbo.equipment (equipmentid, categoryid, equipmentname, startinginventory, isfinite, ischeckedout, recorder, createdon, isactive) VALUES
    (1, 1, 'Radio 1', 1, false, false, 1, localtimestamp, true), (2, 1, 'Radio 2', 1, false, false, 2, localtimestamp, true),
    (3, 2, 'Shirt M', 20, true, false, 1, localtimestamp, true), (4, 2, 'Shirt L', 20, true, false, 2, localtimestamp, true);

-- Identity sequences continue after the explicit ids.
DO $$
DECLARE r record;
BEGIN
    FOR r IN SELECT table_name AS t, column_name AS c FROM information_schema.columns WHERE table_schema = 'dbo' AND is_identity = 'YES' LOOP
        EXECUTE format('SELECT setval(pg_get_serial_sequence(%L, %L), coalesce(max(%I), 0) + 1, false) FROM dbo.%I',
                       'dbo.' || quote_ident(r.t), r.c, r.c, r.t);
    END LOOP;
END $$;
