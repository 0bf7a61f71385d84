-- Schema and lookup rows of the Use valuation and job estimation pages, applied to a new database file.
-- Keys 0 and 1 are reserved: stored keys start at 2. Views are named by entity, their columns by property path.
CREATE TABLE APSAPTYP (ApplicationTypeKey INTEGER PRIMARY KEY AUTOINCREMENT, ApplicationType TEXT NOT NULL UNIQUE COLLATE NOCASE,
    UseEstimation INTEGER NOT NULL);
CREATE TABLE APSUUSGR (Code TEXT PRIMARY KEY COLLATE NOCASE, Description TEXT);
CREATE TABLE APSUCNTP (Code TEXT PRIMARY KEY COLLATE NOCASE, Description TEXT);
CREATE TABLE APSUVMOD (Code TEXT PRIMARY KEY COLLATE NOCASE, Description TEXT, ValuationModifier NUMERIC NOT NULL);
CREATE TABLE APSUVLTN (ValuationSetupKey INTEGER PRIMARY KEY AUTOINCREMENT,
    UseGroupCode TEXT NOT NULL COLLATE NOCASE REFERENCES APSUUSGR,
    ConstructionTypeCode TEXT NOT NULL COLLATE NOCASE REFERENCES APSUCNTP,
    ValuationModifierCode TEXT NOT NULL COLLATE NOCASE REFERENCES APSUVMOD,
    Multiplier NUMERIC NOT NULL, UseSquareFootage INTEGER NOT NULL, EffectiveDate TEXT, ExpireDate TEXT);
CREATE TABLE APSUEVAL (EstimatedValuationKey INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT,
    ApplicationTypeKey INTEGER NOT NULL REFERENCES APSAPTYP, DeclaredValuation NUMERIC, CalculatedValuation NUMERIC,
    UseArea NUMERIC, Comments TEXT);
CREATE TABLE APSUEVDT (EstimatedValuationDetailKey INTEGER PRIMARY KEY AUTOINCREMENT,
    EstimatedValuationKey INTEGER NOT NULL REFERENCES APSUEVAL ON DELETE CASCADE,
    ValuationSetupKey INTEGER NOT NULL REFERENCES APSUVLTN, UseArea NUMERIC, DeclaredValuation NUMERIC,
    CalculatedValuation NUMERIC, Comments TEXT);
-- A fee of an application type: FeeAmount plus FeeRate times the total valuation.
CREATE TABLE APSFEESU (FeeSetupKey INTEGER PRIMARY KEY AUTOINCREMENT, ApplicationTypeKey INTEGER NOT NULL REFERENCES APSAPTYP,
    Description TEXT NOT NULL, FeeAmount NUMERIC NOT NULL, FeeRate NUMERIC NOT NULL);

CREATE VIEW ApplicationType AS SELECT ApplicationTypeKey, ApplicationType, UseEstimation FROM APSAPTYP;
CREATE VIEW ValuationSetup AS SELECT s.ValuationSetupKey,
    s.UseGroupCode AS "UseGroup.Code", g.Description AS "UseGroup.Description",
    s.ConstructionTypeCode AS "ConstructionType.Code", c.Description AS "ConstructionType.Description",
    s.ValuationModifierCode AS "ValuationModifier.Code", m.Description AS "ValuationModifier.Description",
    m.ValuationModifier AS "ValuationModifier.ValuationModifier",
    s.Multiplier, s.UseSquareFootage, s.EffectiveDate, s.ExpireDate
    FROM APSUVLTN s JOIN APSUUSGR g ON g.Code = s.UseGroupCode JOIN APSUCNTP c ON c.Code = s.ConstructionTypeCode
    JOIN APSUVMOD m ON m.Code = s.ValuationModifierCode;
CREATE VIEW EstimatedValuation AS SELECT e.EstimatedValuationKey, e.Name, e.DeclaredValuation, e.CalculatedValuation, e.UseArea,
    e.Comments, t.ApplicationTypeKey AS "ApplicationType.ApplicationTypeKey", t.ApplicationType AS "ApplicationType.ApplicationType",
    t.UseEstimation AS "ApplicationType.UseEstimation"
    FROM APSUEVAL e JOIN APSAPTYP t ON t.ApplicationTypeKey = e.ApplicationTypeKey;
CREATE VIEW EstimatedValuationDetail AS SELECT EstimatedValuationDetailKey,
    EstimatedValuationKey AS "EstimatedValuation.EstimatedValuationKey", ValuationSetupKey AS "ValuationSetup.ValuationSetupKey",
    UseArea, DeclaredValuation, CalculatedValuation, Comments FROM APSUEVDT;

INSERT INTO sqlite_sequence (name, seq) VALUES ('APSAPTYP', 1), ('APSUVLTN', 1), ('APSUEVAL', 1), ('APSUEVDT', 1), ('APSFEESU', 1);
INSERT INTO APSAPTYP (ApplicationType, UseEstimation) VALUES ('Building', 1), ('Demolition', 1), ('Sign', 0);
INSERT INTO APSUUSGR (Code, Description) VALUES ('R-3', 'Residential, one and two family'), ('B', 'Business'), ('M', 'Mercantile');
INSERT INTO APSUCNTP (Code, Description) VALUES ('VB', 'Wood frame'), ('IIB', 'Non-combustible'), ('IA', 'Fire-resistive');
INSERT INTO APSUVMOD (Code, Description, ValuationModifier) VALUES ('STD', 'Standard', 1.0), ('HS', 'Hillside', 1.1), ('FS', 'Fire sprinklers', 1.05);
INSERT INTO APSFEESU (ApplicationTypeKey, Description, FeeAmount, FeeRate) VALUES
    (2, 'Plan review', 50, 0.002), (2, 'Building permit', 100, 0.005), (3, 'Demolition permit', 75, 0.001);
