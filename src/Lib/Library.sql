-- The library database: one table for each [DBTable] class, one column for each [DB] member,
-- and a small starting library. Diameters are in inches, lengths in feet, angles in degrees.
CREATE TABLE Dim_Diameter_Nominal (PK INT PRIMARY KEY, Name NVARCHAR(100), Diameter FLOAT, Culture_FK INT);
CREATE TABLE Dim_Angle_Nominal (PK INT PRIMARY KEY, Name NVARCHAR(100), Angle FLOAT, Culture_FK INT);
CREATE TABLE Dim_State (PK INT PRIMARY KEY, ShortName NVARCHAR(10), Name NVARCHAR(100), CapitalCity NVARCHAR(100));
CREATE TABLE Dim_Material (PK INT PRIMARY KEY, Name NVARCHAR(100), Roughness FLOAT);
CREATE TABLE Enum_Culture (PK INT PRIMARY KEY, Name NVARCHAR(100));
CREATE TABLE tbl_Junction (PK INT PRIMARY KEY, Name NVARCHAR(100), Length_Leg_In FLOAT, Length_Leg_Out FLOAT, Length_Branch FLOAT,
  Diameter_Branch_FK FLOAT, Diameter_Leg_FK FLOAT, Diameter_Leg_Inner FLOAT, Diameter_Branch_Inner FLOAT, Angle_FK FLOAT, K_Leg FLOAT, K_Branch FLOAT);
CREATE TABLE tbl_RoofDrain (PK INT PRIMARY KEY, Name NVARCHAR(100), Diameter_Inner FLOAT, Diameter_FK FLOAT, MaxFlowRate FLOAT, Length FLOAT, K FLOAT);
CREATE TABLE tbl_Pipe (PK INT PRIMARY KEY, Name NVARCHAR(100), Diameter_FK FLOAT, Diameter_Inner FLOAT);
CREATE TABLE tbl_Elbow (PK INT PRIMARY KEY, Name NVARCHAR(100), Diameter_FK FLOAT, Diameter_Inner FLOAT, Length_In FLOAT, Length_Out FLOAT, Angle_FK FLOAT, K FLOAT);
CREATE TABLE tbl_Reducer (PK INT PRIMARY KEY, Name NVARCHAR(100), Length FLOAT, Angle_FK FLOAT, Diameter_In_FK FLOAT, Diameter_Out_FK FLOAT,
  Diameter_In_Inner FLOAT, Diameter_Out_Inner FLOAT, K FLOAT);
CREATE TABLE Enum_Water_Density (PK INT PRIMARY KEY, Temperature FLOAT, Density FLOAT);
CREATE TABLE Enum_Water_Viscosity (PK INT PRIMARY KEY, Temperature FLOAT, Viscosity FLOAT);
CREATE TABLE Dim_ProjectLocation (PK INT PRIMARY KEY, ZipCode NVARCHAR(10), City NVARCHAR(100), State_FK INT, RainIntensity FLOAT,
  Latitude NVARCHAR(20), Longtitude NVARCHAR(20), Elevation FLOAT);

INSERT INTO Enum_Culture VALUES (1, 'English');
INSERT INTO Dim_Diameter_Nominal VALUES (11, '3 (Inches)', 3, 1), (12, '4 (Inches)', 4, 1), (13, '6 (Inches)', 6, 1), (14, '8 (Inches)', 8, 1);
INSERT INTO Dim_Angle_Nominal VALUES (21, '45', 45, 1), (22, '90', 90, 1);
INSERT INTO Dim_Material VALUES (31, 'PVC', 0.000005), (32, 'Cast Iron', 0.00085);
INSERT INTO Dim_State VALUES (41, 'VA', 'Virginia', 'Richmond'), (42, 'NY', 'New York', 'Albany');
INSERT INTO Dim_ProjectLocation VALUES (51, '22030', 'Fairfax', 41, 0.5, '38.85', '-77.30', 400), (52, '10001', 'New York', 42, 0.45, '40.75', '-73.99', 30);
INSERT INTO Enum_Water_Density VALUES (61, 40, 62.43), (62, 60, 62.37), (63, 80, 62.22);
INSERT INTO Enum_Water_Viscosity VALUES (71, 40, 0.0000166), (72, 60, 0.0000122), (73, 80, 0.0000093);
INSERT INTO tbl_Pipe VALUES (81, 'PVC 4', 4, 3.9), (82, 'PVC 6', 6, 5.8), (83, 'PVC 8', 8, 7.8);
INSERT INTO tbl_RoofDrain VALUES (91, 'Drain 4', 3.9, 4, 0.5, 0.5, 0.5), (92, 'Drain 6', 5.8, 6, 1.2, 0.5, 0.5);
INSERT INTO tbl_Elbow VALUES (101, 'Elbow 90', 6, 5.8, 0.5, 0.5, 90, 0.3), (102, 'Elbow 90', 4, 3.9, 0.4, 0.4, 90, 0.3);
INSERT INTO tbl_Reducer VALUES (111, 'Reducer', 0.5, 45, 4, 6, 3.9, 5.8, 0.2);
INSERT INTO tbl_Junction VALUES (121, 'Tee', 0.5, 0.5, 0.5, 6, 6, 5.8, 5.8, 45, 0.3, 0.5), (122, 'Tee', 0.5, 0.5, 0.5, 4, 6, 5.8, 3.9, 45, 0.3, 0.5);
