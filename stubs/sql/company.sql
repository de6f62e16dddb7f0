-- Stand-in for the ERP's company database (used by stubs/ErpRestServer and stubs/NetOpenX):
-- the company database SIRKET01 with the tables the add-in reads and writes, the database
-- `dbo` holding the function NSF_YAPACIK, and the user the stand-ins connect with.
-- Re-runnable: mysql < stubs/sql/company.sql (as root).

DROP DATABASE IF EXISTS SIRKET01;
CREATE DATABASE SIRKET01 CHARACTER SET utf8mb4 COLLATE utf8mb4_turkish_ci;
DROP DATABASE IF EXISTS dbo;
CREATE DATABASE dbo CHARACTER SET utf8mb4 COLLATE utf8mb4_turkish_ci;

CREATE USER IF NOT EXISTS 'netsis'@'localhost' IDENTIFIED BY 'netsis';
ALTER USER 'netsis'@'localhost' IDENTIFIED BY 'netsis';
GRANT ALL PRIVILEGES ON SIRKET01.* TO 'netsis'@'localhost';
GRANT ALL PRIVILEGES ON dbo.* TO 'netsis'@'localhost';
FLUSH PRIVILEGES;

USE SIRKET01;

CREATE TABLE STSABIT (
  STOK_KODU varchar(35) NOT NULL PRIMARY KEY,
  STOK_ADI varchar(100),
  GRUP_KODU varchar(35),
  KOD_1 varchar(35),
  KOD_2 varchar(35),
  KOD_3 varchar(35),
  KOD_4 varchar(35),
  KOD_5 varchar(35),
  URETICI_KODU varchar(35),
  BARKOD1 varchar(35),
  BARKOD2 varchar(35),
  BARKOD3 varchar(35),
  OLCU_BR1 varchar(3),
  OLCU_BR2 varchar(3),
  OLCU_BR3 varchar(3),
  PAY_1 double,
  PAYDA_1 double,
  PAY2 double,
  PAYDA2 double
);

-- Unit 2 quantity = unit 1 quantity * PAYDA_1 / PAY_1; unit 3 = unit 1 * PAYDA2 / PAY2.
INSERT INTO STSABIT (STOK_KODU, STOK_ADI, GRUP_KODU, KOD_1, KOD_2, KOD_3, KOD_4, KOD_5, URETICI_KODU, BARKOD1, BARKOD2, BARKOD3, OLCU_BR1, OLCU_BR2, OLCU_BR3, PAY_1, PAYDA_1, PAY2, PAYDA2) VALUES
('KONFIG', 'Konfigürasyon Stoku', 'GENEL', '', '', '', '', '', '', '', '', '', 'AD', '', '', 1, 1, 1, 1),
('MAMUL-001', 'Konveyör Montajı', 'MAMUL', 'MNT', '', '', '', '', '', '8690000000011', '', '', 'AD', '', '', 1, 1, 1, 1),
('YARIMAM-001', 'Taşıyıcı Şase', 'YARIMAMUL', 'SAS', '', '', '', '', '', '8690000000028', '', '', 'AD', 'KG', '', 1, 12.5, 1, 1),
('PARCA-001', 'Yan Levha', 'PARCA', 'LVH', '', '', '', '', 'URT-01', '8690000000035', '', '', 'AD', 'KG', 'M2', 1, 2.4, 1, 0.3),
('PARCA-002', 'Bağlantı Mili', 'PARCA', 'MIL', '', '', '', '', 'URT-02', '8690000000042', '', '', 'AD', 'KG', '', 1, 0.8, 1, 1),
('HAMMADDE-ST37', 'St37 Sac Levha', 'HAMMADDE', 'SAC', '', '', '', '', '', '', '', '', 'KG', 'M2', '', 78.5, 1, 1, 1),
('CIVATA-M8', 'M8 Civata', 'BAGLANTI', 'CVT', '', '', '', '', '', '8690000000059', '', '', 'AD', '', '', 1, 1, 1, 1);

CREATE TABLE ESNYAPMAS (
  YAPKOD varchar(15) NOT NULL PRIMARY KEY,
  YAPACIK varchar(100)
);

INSERT INTO ESNYAPMAS (YAPKOD, YAPACIK) VALUES
('STD', 'Standart'),
('BYZ', 'Beyaz Boyalı'),
('PASLMZ', 'Paslanmaz');

CREATE TABLE STOKPARAM (
  ESNEK_YAPVAR char(1),
  C_YEDEK8 char(1)
);

INSERT INTO STOKPARAM (ESNEK_YAPVAR, C_YEDEK8) VALUES ('E', 'E');

CREATE TABLE KULLANICI (
  KULLANICI_ADI varchar(35) NOT NULL PRIMARY KEY,
  SIFRE varchar(35)
);

INSERT INTO KULLANICI (KULLANICI_ADI, SIFRE) VALUES ('NETSIS', 'net1');

CREATE TABLE RECETE (
  ID int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  MAMUL_KODU varchar(35),
  MAMUL_YAPKOD varchar(15),
  SIRA int,
  HAM_KODU varchar(35),
  HAM_YAPKOD varchar(15),
  MIKTAR double,
  OLCU_BR int,
  ACIKLAMA varchar(100)
);

USE dbo;

-- Text of a configuration code: with the parameter 'E' the code is shown before its description.
DELIMITER //
CREATE FUNCTION NSF_YAPACIK(pYapKod varchar(15), pParam char(1), pYapAcik varchar(100))
RETURNS varchar(150) DETERMINISTIC NO SQL
BEGIN
  IF pParam = 'E' THEN
    RETURN CONCAT(pYapKod, ' - ', IFNULL(pYapAcik, ''));
  END IF;
  RETURN pYapAcik;
END //
DELIMITER ;
