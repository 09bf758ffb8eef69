/*
 * Keeps the in-match state of one mech: map position and facing, current movement, heat, fire and
 * club status, damage, pilot condition, per-player sight data and per-turn attack records. One
 * constructor builds an unplaced state around a fresh Mech, and the other wraps a given Mech on a
 * given hex. toEstadoMechReducido and toVidaMechReducida pack status and damage into byte arrays
 * through Comunicacion's helpers with a shared running offset, and the matching from methods
 * unpack them in the same order onto an existing object. toFile and toFileReducido instead write
 * one value per line to the caller's StreamWriter, and the reduced form stops after armour and
 * structure.
 */
using System;
using System.Collections;
using System.IO;

namespace BattleTech
{
	/// <summary>
	/// Información de un mech durante una partida
	/// </summary>
	public class EstadoMech
	{
		public static int longEstadoMechReducido = 61;
		public static int longVidaMechReducida = 92;

		public Mech mech;
		public tipoMov tipoMovimiento;
		public int andarActual;
		public int correrActual;
		public int saltarActual;
		/// <summary>
		/// One entry per player, sized by the second constructor; the first constructor leaves
		/// these per-player arrays null.
		/// </summary>
		public ArrayList[] vectorListasHexLDV;
		public bool[] vectorLdVs;
		public bool[] vectorCoberturas;
		public anguloDisparo[] vectorAngulosTorso;
		public anguloDisparo[] vectorAngulosPiernas;
		/// <summary>
		/// Eleven entries, all true at construction; toVidaMechReducida and fromVidaMechReducida
		/// move every entry.
		/// </summary>
		public bool[] parteMechOperativa;
		public bool[] vectorChequeosMovimientos;
		public int[] vectorModAtaqueArmas;
		/// <summary>
		/// Indexed [player, part] with 11 parts; both constructors fill every cell with
		/// int.MaxValue.
		/// </summary>
		public int[,] parteConNarcTurnoJugador;
		public int[,] parteConiNarcTurnoJugador;
		public MechWarrior mechWarrior;
		public DatosMovimiento MovimientoTurno;
		/// <summary>
		/// Holds InfoEquipo objects; toFile casts each element to InfoEquipo, so storing anything
		/// else here makes it throw InvalidCastException.
		/// </summary>
		public ArrayList listaMunicionExpulsar;
		public bool mechOperativo = true;
		public bool mechDesconectado = false;
		public bool atascado = false;
		public bool enSuelo = false;
		public int totalBlindajeInicial = 0;
		public int totalEstructuraInicial = 0;
		public int filaMapa = 0;
		public int columnaMapa = 0;
		public int ladoHex = 0;
		public int ladoTorso = 0;
		public int distanciaRecorrida = 0;
		public int puntosMovConsumidos = 0;
		public int calorActual = 0;
		public int calorMovimiento = 0;
		public int calorArmas = 0;
		public bool caidaTurno = false;
		public int puntosPupaDirectosTurno = 0;
		public int turnosMasc = 0;
		public int radiadoresApagados = 0;
		public bool mechArdiendo = false;
		public int turnosArdiendo = 0;
		public bool conGarrote = false;
		public int tipoGarrote = 0;
		public bool cogioGarroteTurno = false;
		public int modChequeosGeneral = 0;
		public int modChequeoLevantarse = 0;
		public bool puedeLevantarse = true;
		public bool puedeAtacarArmas = true;
		public bool puedeAtacarArmasFisicasI = true;
		public int modAtacarArmasFisicasI = 0;
		public bool puedeAtacarArmasFisicasD = true;
		public int modAtacarArmasFisicasD = 0;
		public bool puedeAtacarPunetazosI = true;
		public int modAtacarPunetazosI = 0;
		public float modPupaPunetazosI = 1f;
		public bool puedeAtacarPunetazosD = true;
		public int modAtacarPunetazosD = 0;
		public float modPupaPunetazosD = 1f;
		public bool puedeAtacarPatadasI = true;
		public int modAtacarPatadasI = 0;
		public float modPupaPatadasI = 1f;
		public bool puedeAtacarPatadasD = true;
		public int modAtacarPatadasD = 0;
		public float modPupaPatadasD = 1f;
		public int modEmpujar = 0;
		public DatosAtaqueArmas AtaqueArmasTurno = null;
		/// <summary>
		/// Eight flags, each written on its own line by toFile.
		/// </summary>
		public bool[] vectorLocDisparadasTurno = new bool[8];
		public int numChequeosAtaqueArmas = 0;
		public DatosAtaqueFisico AtaqueFisicoTurno = null;
		public int numChequeosAtaqueFisico = 0;
		public DatosFinTurno FinTurno = null;
		public int ultimoTurno = 0;
		public faseJuego ultimaFase = faseJuego.Iniciativa;
		
		/// <summary>
		/// Builds an unplaced state: row, column and last turn are -1, a fresh Mech and MechWarrior
		/// are created, and current movement and the initial armour and structure totals stay 0.
		/// </summary>
		public EstadoMech(int numeroJugadores)
		{
			this.filaMapa = -1;
			this.columnaMapa = -1;
			
			this.ultimoTurno = -1;
			
			this.ladoHex = 0;
			this.ladoTorso = 0;
			
			this.andarActual = 0;
			this.correrActual = 0;
			this.saltarActual = 0;

			this.mech = new Mech();
			this.mechWarrior = new MechWarrior();
			
			this.parteMechOperativa = new bool[11];
			for(int k=0; k<11; k++)
				this.parteMechOperativa[k] = true;
			
			this.vectorChequeosMovimientos = new bool[3];
			for(int s=0; s<3; s++)
				this.vectorChequeosMovimientos[s] = false;
			
			this.vectorModAtaqueArmas = new int[8];
			for(int s=0; s<8; s++)
				this.vectorModAtaqueArmas[s] = 0;
			
			this.parteConNarcTurnoJugador = new int[numeroJugadores,11];
			this.parteConiNarcTurnoJugador = new int[numeroJugadores,11];
			for(int i=0; i<numeroJugadores; i++)
				for(int j=0; j<11; j++)
				{
					this.parteConNarcTurnoJugador[i,j] = int.MaxValue;
					this.parteConiNarcTurnoJugador[i,j] = int.MaxValue;
				}
			
			this.listaMunicionExpulsar = new ArrayList();
		}
		
		/// <summary>
		/// Places m1 on hex (fila, columna) with the torso facing the same side as the legs, copies
		/// its Andar, Correr and Saltar as current movement, and sums its armour and internal
		/// structure arrays into the initial totals; for example, armour values 5, 10 and 12 give
		/// totalBlindajeInicial 27.
		/// </summary>
		public EstadoMech(int numeroJugadores, ref Mech m1, int fila, int columna, int lado)
		{
			this.filaMapa = fila;
			this.columnaMapa = columna;
			this.ladoHex = lado;
			this.ladoTorso = lado;
			
			this.mech=m1;

			this.mechWarrior = new MechWarrior();
			
			this.totalBlindajeInicial=0;
			for(int k=0; k<m1.Blindaje.Length; k++)
				this.totalBlindajeInicial+=m1.Blindaje[k];
			
			this.totalEstructuraInicial=0;
			for(int k=0; k<m1.EstructuraInterna.Length; k++)
				this.totalEstructuraInicial+=m1.EstructuraInterna[k];
			
			this.andarActual = m1.Andar;
			this.correrActual = m1.Correr;
			this.saltarActual = m1.Saltar;

			this.vectorLdVs = new bool[numeroJugadores];
			this.vectorCoberturas = new bool[numeroJugadores];
			this.vectorAngulosTorso = new anguloDisparo[numeroJugadores];
			this.vectorAngulosPiernas = new anguloDisparo[numeroJugadores];
			// The array of lists is created, but each element stays null until a list is assigned
			// to it.
			this.vectorListasHexLDV = new ArrayList[numeroJugadores];
			
			this.parteMechOperativa = new bool[11];
			for(int s=0; s<11; s++)
				this.parteMechOperativa[s] = true;
			
			this.vectorChequeosMovimientos = new bool[3];
			for(int s=0; s<3; s++)
				this.vectorChequeosMovimientos[s] = false;
			
			this.vectorModAtaqueArmas = new int[8];
			for(int s=0; s<8; s++)
				this.vectorModAtaqueArmas[s] = 0;
			
			this.parteConNarcTurnoJugador = new int[numeroJugadores,11];
			this.parteConiNarcTurnoJugador = new int[numeroJugadores,11];
			for(int i=0; i<numeroJugadores; i++)
				for(int j=0; j<11; j++)
				{
					this.parteConNarcTurnoJugador[i,j] = int.MaxValue;
					this.parteConiNarcTurnoJugador[i,j] = int.MaxValue;
				}
			
			this.listaMunicionExpulsar = new ArrayList();
		}
		
		/// <summary>
		/// Packs status fields into a 100-byte scratch buffer, advancing the shared offset k with
		/// each Comunicacion call, then returns a copy trimmed to the k bytes written.
		/// fromEstadoMechReducido must read the fields in exactly this order, so any field added
		/// here has to be added there in the same place.
		/// </summary>
		public byte[] toEstadoMechReducido()
		{
			byte[] lD = new byte[100];
			
			int k = 0;
			
			Comunicacion.meterBoolEnArray(this.mechOperativo, lD, ref k);
			Comunicacion.meterBoolEnArray(this.mechDesconectado, lD, ref k);
			Comunicacion.meterBoolEnArray(this.atascado, lD, ref k);
			Comunicacion.meterBoolEnArray(this.enSuelo, lD, ref k);
			Comunicacion.meterIntEnArray(this.filaMapa, lD, ref k);
			Comunicacion.meterIntEnArray(this.columnaMapa, lD, ref k);
			Comunicacion.meterIntEnArray(this.ladoHex, lD, ref k);
			Comunicacion.meterIntEnArray(this.ladoTorso, lD, ref k);
			Comunicacion.meterIntEnArray(this.calorActual, lD, ref k);
			Comunicacion.meterIntEnArray(this.andarActual, lD, ref k);
			Comunicacion.meterIntEnArray(this.correrActual, lD, ref k);
			Comunicacion.meterIntEnArray(this.saltarActual, lD, ref k);
			Comunicacion.meterBoolEnArray(this.mech.MASC, lD, ref k);
			Comunicacion.meterBoolEnArray(this.mech.MiometroTripleFuerza, lD, ref k);
			Comunicacion.meterIntEnArray(this.mech.Radiadores, lD, ref k);
			Comunicacion.meterIntEnArray(this.radiadoresApagados, lD, ref k);
			Comunicacion.meterBoolEnArray(this.mechArdiendo, lD, ref k);
			Comunicacion.meterBoolEnArray(this.conGarrote, lD, ref k);
			Comunicacion.meterIntEnArray(this.tipoGarrote, lD, ref k);
			Comunicacion.meterBoolEnArray(this.cogioGarroteTurno, lD, ref k);
			Comunicacion.meterIntEnArray(this.totalBlindajeInicial, lD, ref k);
			Comunicacion.meterIntEnArray(this.totalEstructuraInicial, lD, ref k);
			
			byte[] dev = new byte[k];
			Array.Copy(lD,dev,k);
			return dev;
		}	
		
		/// <summary>
		/// Reads from offset 0 in the order toEstadoMechReducido wrote; MASC, MiometroTripleFuerza
		/// and Radiadores are stored on this.mech, which must therefore be non-null.
		/// </summary>
		public void fromEstadoMechReducido(byte[] array)
		{
			int k = 0;
			
			this.mechOperativo = Comunicacion.sacarBoolDeArray(array, ref k);
			this.mechDesconectado = Comunicacion.sacarBoolDeArray(array, ref k);
			this.atascado = Comunicacion.sacarBoolDeArray(array, ref k);
			this.enSuelo = Comunicacion.sacarBoolDeArray(array, ref k);
			this.filaMapa = Comunicacion.sacarIntDeArray(array, ref k);
			this.columnaMapa = Comunicacion.sacarIntDeArray(array, ref k);
			this.ladoHex = Comunicacion.sacarIntDeArray(array, ref k);
			this.ladoTorso = Comunicacion.sacarIntDeArray(array, ref k);
			this.calorActual = Comunicacion.sacarIntDeArray(array, ref k);
			this.andarActual = Comunicacion.sacarIntDeArray(array, ref k);
			this.correrActual = Comunicacion.sacarIntDeArray(array, ref k);
			this.saltarActual = Comunicacion.sacarIntDeArray(array, ref k);
			this.mech.MASC = Comunicacion.sacarBoolDeArray(array, ref k);
			this.mech.MiometroTripleFuerza = Comunicacion.sacarBoolDeArray(array, ref k);
			this.mech.Radiadores = Comunicacion.sacarIntDeArray(array, ref k);
			this.radiadoresApagados = Comunicacion.sacarIntDeArray(array, ref k);
			this.mechArdiendo = Comunicacion.sacarBoolDeArray(array, ref k);
			this.conGarrote = Comunicacion.sacarBoolDeArray(array, ref k);
			this.tipoGarrote = Comunicacion.sacarIntDeArray(array, ref k);
			this.cogioGarroteTurno = Comunicacion.sacarBoolDeArray(array, ref k);
			this.totalBlindajeInicial = Comunicacion.sacarIntDeArray(array, ref k);
			this.totalEstructuraInicial = Comunicacion.sacarIntDeArray(array, ref k);
		}
		
		/// <summary>
		/// Writes every armour value, then every internal structure value, then the 11 part flags
		/// and the pilot's wounds and consciousness, so the byte length grows with the mech's array
		/// lengths and must fit in the 100-byte buffer.
		/// </summary>
		public byte[] toVidaMechReducida()
		{
			byte[] lD = new byte[100];
			
			int k = 0;
			
			for(int s=0; s<this.mech.Blindaje.Length; s++)
				Comunicacion.meterIntEnArray(this.mech.Blindaje[s], lD, ref k);
			
			for(int s=0; s<this.mech.EstructuraInterna.Length; s++)
				Comunicacion.meterIntEnArray(this.mech.EstructuraInterna[s], lD, ref k);
			
			for(int s=0; s<this.parteMechOperativa.Length; s++)
				Comunicacion.meterBoolEnArray(this.parteMechOperativa[s], lD, ref k);
			
			Comunicacion.meterIntEnArray(this.mechWarrior.heridas, lD, ref k);
			Comunicacion.meterBoolEnArray(this.mechWarrior.consciente, lD, ref k);
			
			byte[] dev = new byte[k];
			Array.Copy(lD,dev,k);
			return dev;
		}
		
		/// <summary>
		/// Loop counts come from this object's own arrays, not from the data, so the receiving mech
		/// must already have Blindaje and EstructuraInterna arrays of the sender's lengths for the
		/// offsets to line up.
		/// </summary>
		public void fromVidaMechReducida(byte [] array)
		{
			int k = 0;
			
			for(int s=0; s<this.mech.Blindaje.Length; s++)
				this.mech.Blindaje[s] = Comunicacion.sacarIntDeArray(array, ref k);
			
			for(int s=0; s<this.mech.EstructuraInterna.Length; s++)
				this.mech.EstructuraInterna[s] = Comunicacion.sacarIntDeArray(array, ref k);
			
			for(int s=0; s<this.parteMechOperativa.Length; s++)
				this.parteMechOperativa[s] = Comunicacion.sacarBoolDeArray(array, ref k);
			
			this.mechWarrior.heridas = Comunicacion.sacarIntDeArray(array, ref k);
			this.mechWarrior.consciente = Comunicacion.sacarBoolDeArray(array, ref k);
		}
		
		/// <summary>
		/// Writes one value per line to a writer owned by the caller, which is neither closed nor
		/// flushed here, and exceptions propagate unchanged. The lines up to internal structure
		/// match toFileReducido; movement, heat sinks, pilot state, slot damage, fired locations
		/// and ammunition follow.
		/// </summary>
		public void toFile (StreamWriter sw, int Jugador)
		{
			try
			{
				//Jugador al que pertenece
				sw.WriteLine(Jugador);
				sw.WriteLine(this.mechOperativo);
				sw.WriteLine(this.mechDesconectado);
				sw.WriteLine(this.atascado);
				sw.WriteLine(this.enSuelo);
				// Column and row are made 1-based and each padded to two digits: columnaMapa 4 and
				// filaMapa 11 give "05" and "12", so the line is "0512", and an unplaced mech at
				// -1, -1 writes "0000".
				string posicion = "";
				if(this.columnaMapa < 9)
					posicion+="0";
				posicion+=Convert.ToString(this.columnaMapa+1);
				if(this.filaMapa < 9)
					posicion+="0";
				posicion+=Convert.ToString(this.filaMapa+1);
				sw.WriteLine(posicion);
				// Facings are also written 1-based.
				sw.WriteLine(this.ladoHex+1);
				sw.WriteLine(this.ladoTorso+1);
				sw.WriteLine(this.calorActual);
				sw.WriteLine(this.mechArdiendo);
				sw.WriteLine(this.conGarrote);
				sw.WriteLine(this.tipoGarrote);
				
				//Blindaje y estructura interna dañados
				for(int i=0; i<this.mech.Blindaje.Length; i++)
					sw.WriteLine(this.mech.Blindaje[i]);
				for(int i=0; i<this.mech.EstructuraInterna.Length; i++)
					sw.WriteLine(this.mech.EstructuraInterna[i]);
				
				sw.WriteLine(this.andarActual);
				sw.WriteLine(this.correrActual);
				sw.WriteLine(this.saltarActual);
				sw.WriteLine(this.mech.Radiadores);
				sw.WriteLine(this.radiadoresApagados);
				
				//Heridas del piloto
				sw.WriteLine(this.mechWarrior.heridas);
				sw.WriteLine(this.mechWarrior.consciente);
				
				// One line per critical slot, location by location, holding its Impactado flag.
				for(int i=0; i<this.mech.Slots.Length; i++)
				{
					for(int j=0; j<this.mech.Slots[i].Length; j++)
					{
						sw.WriteLine(this.mech.Slots[i][j].Impactado);
					}	
				}
				
				for(int i=0; i<this.vectorLocDisparadasTurno.Length; i++)
				{
					sw.WriteLine(this.vectorLocDisparadasTurno[i]);
				}
				
				//Lista de munición a expulsar: el número de posiciones escritas y las posiciones
				int numMunicionExpulsar = 0;
				// Positions are buffered because their count must be written before them.
				StringWriter posicionesExpulsar = new StringWriter();
				// Only operative ammunition is recorded. Its index in mech.Equipo is found by
				// reference comparison over the first NumEquipo entries, and the first slot in its
				// location with that IndiceEquipo gives the position; an entry with no matching
				// slot is skipped and not counted.
				System.Collections.IEnumerator enumerator = this.listaMunicionExpulsar.GetEnumerator();
				while(enumerator.MoveNext())
				{
					InfoEquipo ie = (InfoEquipo) enumerator.Current;
					if(ie.Clase == claseSlot.MUNICION && ie.Operativo == true)
					{
						int indiceInfoEquipo = -1;
						for(int k=0; k<this.mech.NumEquipo && indiceInfoEquipo==-1; k++)
						{
							if(this.mech.Equipo[k] == ie)
								indiceInfoEquipo = k;
						}
						bool encontrado = false;
						for(int i=0; i<this.mech.Slots[ie.Loc].Length && encontrado==false; i++)
						{
							if(mech.Slots[ie.Loc][i].IndiceEquipo == indiceInfoEquipo)
							{
								encontrado = true;
								posicionesExpulsar.WriteLine(ie.Loc.ToString());
								posicionesExpulsar.WriteLine(i.ToString());
								numMunicionExpulsar++;
							}
						}
					}
				}
				// The count comes first, followed by a location line and a slot line for each
				// entry.
				sw.WriteLine(numMunicionExpulsar);
				sw.Write(posicionesExpulsar.ToString());
			}
			catch(Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Writes only the opening block of toFile, ending after internal structure, so a reader
		/// has to know which of the two formats it is reading.
		/// </summary>
		public void toFileReducido (StreamWriter sw, int Jugador)
		{
			try
			{
				//Jugador al que pertenece
				sw.WriteLine(Jugador);
				sw.WriteLine(this.mechOperativo);
				sw.WriteLine(this.mechDesconectado);
				sw.WriteLine(this.atascado);
				sw.WriteLine(this.enSuelo);
				string posicion = "";
				if(this.columnaMapa < 9)
					posicion+="0";
				posicion+=Convert.ToString(this.columnaMapa+1);
				if(this.filaMapa < 9)
					posicion+="0";
				posicion+=Convert.ToString(this.filaMapa+1);
				sw.WriteLine(posicion);
				sw.WriteLine(this.ladoHex+1);
				sw.WriteLine(this.ladoTorso+1);
				sw.WriteLine(this.calorActual);
				sw.WriteLine(this.mechArdiendo);
				sw.WriteLine(this.conGarrote);
				sw.WriteLine(this.tipoGarrote);
				
				//Blindaje y estructura interna dañados
				for(int i=0; i<this.mech.Blindaje.Length; i++)
					sw.WriteLine(this.mech.Blindaje[i]);
				for(int i=0; i<this.mech.EstructuraInterna.Length; i++)
					sw.WriteLine(this.mech.EstructuraInterna[i]);
			}
			catch(Exception)
			{
				throw;
			}
		}
	}
}
