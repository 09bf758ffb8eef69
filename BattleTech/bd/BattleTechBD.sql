-- Base de datos del equipo de BattleTech (la que DBReader y FormOpcionesJuego consultan).
-- Sustituye a BattleTechBD.mdb: stubs/OleDb.cs la carga en SQLite al abrir la conexión.
-- Las columnas van en el orden en que DBReader las lee; los textos de los slots del
-- Drawing Board (Texto) se comparan sin distinguir mayúsculas, como en Jet.

CREATE TABLE Actuadores (Codigo INTEGER PRIMARY KEY, Texto TEXT NOT NULL COLLATE NOCASE, Descripcion TEXT,
	Nombre TEXT NOT NULL, Toneladas NUMERIC NOT NULL);
CREATE TABLE Equipo (Codigo INTEGER PRIMARY KEY, Texto TEXT NOT NULL COLLATE NOCASE, Descripcion TEXT,
	Nombre TEXT NOT NULL, Toneladas NUMERIC NOT NULL, Slots INTEGER NOT NULL, Coste INTEGER NOT NULL, BV INTEGER NOT NULL);
CREATE TABLE Armas (Codigo INTEGER PRIMARY KEY, Nombre TEXT NOT NULL, TipoArma TEXT NOT NULL, Especial TEXT NOT NULL,
	CodNoOS INTEGER NOT NULL, Calor INTEGER NOT NULL, Pupa INTEGER NOT NULL, DisparosTurno INTEGER NOT NULL,
	Minimo INTEGER NOT NULL, Corto INTEGER NOT NULL, Medio INTEGER NOT NULL, Largo INTEGER NOT NULL,
	Toneladas NUMERIC NOT NULL, Slots INTEGER NOT NULL, Coste INTEGER NOT NULL, BV INTEGER NOT NULL);
CREATE TABLE Municiones (Codigo INTEGER PRIMARY KEY, Nombre TEXT NOT NULL, CodigoArma INTEGER NOT NULL,
	Cantidad INTEGER NOT NULL, ModDisparo INTEGER NOT NULL, MunEspecial TEXT NOT NULL, Toneladas NUMERIC NOT NULL,
	Slots INTEGER NOT NULL, Coste INTEGER NOT NULL, BV INTEGER NOT NULL);
CREATE TABLE Armaduras (Codigo INTEGER PRIMARY KEY, Nombre TEXT NOT NULL);
CREATE TABLE ArmasFisicas (Codigo INTEGER PRIMARY KEY, Texto TEXT NOT NULL COLLATE NOCASE, Nombre TEXT NOT NULL);
CREATE TABLE Motores (Potencia INTEGER PRIMARY KEY, PesoEstandar NUMERIC NOT NULL, PesoXL NUMERIC NOT NULL);
CREATE TABLE EstructuraInterna (Tonelaje INTEGER PRIMARY KEY, PesoEstandar NUMERIC NOT NULL,
	PesoEndoesqueleto NUMERIC NOT NULL, PuntosBlindajeMax INTEGER NOT NULL, Cabeza INTEGER NOT NULL,
	TorsoCentral INTEGER NOT NULL, TorsoLateral INTEGER NOT NULL, Brazo INTEGER NOT NULL, Pierna INTEGER NOT NULL);

-- Solo la cabina pesa: motor y giroscopio se calculan con la potencia.
INSERT INTO Actuadores VALUES
(1,'Cockpit',NULL,'Cabina',3), (2,'Life Support',NULL,'Soporte Vital',0), (3,'Sensors',NULL,'Sensores',0),
(4,'Fusion Engine',NULL,'Motores',0), (5,'Gyro',NULL,'Giroscopio',0), (6,'Shoulder',NULL,'Hombro',0),
(7,'Upper Arm Actuator',NULL,'Brazo',0), (8,'Lower Arm Actuator',NULL,'Antebrazo',0), (9,'Hand Actuator',NULL,'Mano',0),
(10,'Hip',NULL,'Cadera',0), (11,'Upper Leg Actuator',NULL,'Muslo',0), (12,'Lower Leg Actuator',NULL,'Pierna',0),
(13,'Foot Actuator',NULL,'Pie',0);

-- Los radiadores no pesan ni cuestan aquí: ya los cuentan las fórmulas de la cabecera.
INSERT INTO Equipo VALUES
(830,'Heat Sink',NULL,'Radiador',0,1,0,0), (831,'Double Heat Sink',NULL,'Radiador Doble',0,3,0,0),
(832,'Jump Jet',NULL,'Retroreactor',0.5,1,0,0), (833,'CASE',NULL,'DACM',0.5,1,50000,0),
(834,'MASC',NULL,'MASC',0,1,0,0);

-- Lanzadores AMLA con códigos 30..37 y AMCA con 38..43 (Artemis IV).
INSERT INTO Armas VALUES
(31,'AMLA 10','Misiles','No',31,4,1,10,6,7,14,21,5,2,100000,90),
(39,'AMCA 4','Misiles','No',39,3,2,4,0,3,6,9,2,1,60000,39),
(50,'Láser Ligero','Energía','No',50,1,3,1,0,1,2,3,0.5,1,11250,9),
(51,'Láser Medio','Energía','No',51,3,5,1,0,3,6,9,1,1,40000,46),
(52,'Láser Pesado','Energía','No',52,8,8,1,0,5,10,15,5,2,100000,123),
(53,'CPP','Energía','No',53,10,10,1,3,6,12,18,7,3,200000,176),
(61,'CA/5','Balística','No',61,1,5,1,3,6,12,18,8,4,125000,70),
(70,'Ametralladora','Balística','No',70,0,2,1,0,1,2,3,0.5,1,5000,5);

INSERT INTO Municiones VALUES
(131,'M. AMLA 10',31,12,0,'No',1,1,30000,11), (139,'M. AMCA 4',39,25,0,'No',1,1,27000,5),
(161,'M. CA/5',61,20,0,'No',1,1,4500,9), (170,'M. Ametralladora',70,200,0,'No',1,1,1000,1);

INSERT INTO Armaduras VALUES (900,'Ferro-Fibroso'), (901,'Endoesqueleto');
INSERT INTO ArmasFisicas VALUES (950,'Hatchet','Hacha'), (951,'Sword','Espada');

-- Tabla de pesos de los motores de fusión (estándar / XL) para cada potencia.
INSERT INTO Motores VALUES
(10,0.5,0.5),
(15,0.5,0.5),
(20,0.5,0.5),
(25,0.5,0.5),
(30,1,0.5),
(35,1,0.5),
(40,1,0.5),
(45,1,0.5),
(50,1.5,1),
(55,1.5,1),
(60,1.5,1),
(65,2,1),
(70,2,1),
(75,2,1),
(80,2.5,1.5),
(85,2.5,1.5),
(90,3,1.5),
(95,3,1.5),
(100,3,1.5),
(105,3.5,2),
(110,3.5,2),
(115,4,2),
(120,4,2),
(125,4,2),
(130,4.5,2.5),
(135,4.5,2.5),
(140,5,2.5),
(145,5,2.5),
(150,5.5,3),
(155,5.5,3),
(160,6,3),
(165,6,3),
(170,6,3),
(175,7,3.5),
(180,7,3.5),
(185,7.5,4),
(190,7.5,4),
(195,8,4),
(200,8.5,4.5),
(205,8.5,4.5),
(210,9,4.5),
(215,9.5,5),
(220,10,5),
(225,10,5),
(230,10.5,5.5),
(235,11,5.5),
(240,11.5,6),
(245,12,6),
(250,12.5,6.5),
(255,13,6.5),
(260,13.5,7),
(265,14,7),
(270,14.5,7.5),
(275,15.5,8),
(280,16,8),
(285,16.5,8.5),
(290,17.5,9),
(295,18,9),
(300,19,9.5),
(305,19.5,10),
(310,20.5,10.5),
(315,21.5,11),
(320,22.5,11.5),
(325,23.5,12),
(330,24.5,12.5),
(335,25.5,13),
(340,27,13.5),
(345,28.5,14.5),
(350,29.5,15),
(355,31.5,16),
(360,33,16.5),
(365,34.5,17.5),
(370,36.5,18.5),
(375,38.5,19.5),
(380,41,20.5),
(385,43.5,22),
(390,46,23),
(395,49,24.5),
(400,52.5,26.5);

-- Estructura interna por tonelaje: peso (estándar / endoesqueleto), blindaje máximo y puntos por localización.
INSERT INTO EstructuraInterna VALUES
(10,1,0.5,41,3,4,3,1,2),
(15,1.5,1,55,3,5,4,2,3),
(20,2,1,69,3,6,5,3,4),
(25,2.5,1.5,89,3,8,6,4,6),
(30,3,1.5,105,3,10,7,5,7),
(35,3.5,2,119,3,11,8,6,8),
(40,4,2,137,3,12,10,6,10),
(45,4.5,2.5,153,3,14,11,7,11),
(50,5,2.5,169,3,16,12,8,12),
(55,5.5,3,185,3,18,13,9,13),
(60,6,3,201,3,20,14,10,14),
(65,6.5,3.5,211,3,21,15,10,15),
(70,7,3.5,217,3,22,15,11,15),
(75,7.5,4,231,3,23,16,12,16),
(80,8,4,247,3,25,17,13,17),
(85,8.5,4.5,263,3,27,18,14,18),
(90,9,4.5,279,3,29,19,15,19),
(95,9.5,5,293,3,30,20,16,20),
(100,10,5,307,3,31,21,17,21);
