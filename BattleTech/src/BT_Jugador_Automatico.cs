/*
 * Builds, checks and serializes two kinds of per-turn player actions: physical attacks and
 * end-of-turn choices. It also defines a plain record for one movement step. Each action class can
 * be filled from its UI control, from a byte array made by its own reducer, or by parsing a text
 * action file against the current mech states and the map. Each to...Reducidos / from...Reducidos
 * pair writes and reads the same field order through the Comunicacion helpers, so a layout change
 * must be made in both. The fromFile parsers throw MiException at the first broken rule and close
 * their reader on both the normal and the exception path.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace BattleTech
{
	/// <summary>
	/// Holds one turn's physical attacks as three parallel arrays indexed by attack number: which
	/// weapon, which map cell is targeted, and what kind of target it is. Every constructor and
	/// loader replaces all three arrays together, so they always share one length.
	/// </summary>
	public class DatosAccionAtaqueFisico
	{
		/// <summary>
		/// Per attack, either an index into the mech's Equipo list or a synthetic code from
		/// fromFile: 1001/1002 for a left/right punch, 2001/2002 for a left/right kick, 3000 for a
		/// club.
		/// </summary>
		public int[] vectorArmas;
		/// <summary>
		/// Target cell with X as column and Y as row, both zero-based; (-1,-1) means no target was
		/// chosen.
		/// </summary>
		public Point[] vectorObjetivos;
		/// <summary>
		/// Kind of target for the same index; tipoObjetivo.Nada goes with the (-1,-1) no-target
		/// cell.
		/// </summary>
		public tipoObjetivo[] vectorTipoObjetivos;

		/// <summary>
		/// Empty action: zero attacks, used when nothing was chosen or a load falls back to no
		/// attacks.
		/// </summary>
		public DatosAccionAtaqueFisico()
		{
			vectorArmas = new int[0];
			vectorObjetivos = new Point[0];
			vectorTipoObjetivos = new tipoObjetivo[0];
		}

		/// <summary>
		/// Reads the attacks ticked on the control. The control's vectors (checks, weapon indices,
		/// target combos, target-type combos) are read position by position, so they must line up
		/// index for index.
		/// </summary>
		public DatosAccionAtaqueFisico(ControlAtaqueFisico controlAtaFisico)
		{
			// The first pass only counts ticked boxes so the arrays can be sized exactly; the
			// second pass fills them in the same order.
			int numChequeados = 0;
			int i;
            for (i = 0; i < controlAtaFisico.vectorCheksArmas.Length; i++)
				if (controlAtaFisico.vectorCheksArmas[i].Checked)
					numChequeados++;
			vectorArmas = new int[numChequeados];
			vectorObjetivos = new Point[numChequeados];
			vectorTipoObjetivos = new tipoObjetivo[numChequeados];
			int num = 0;
			for (i = 0; i < controlAtaFisico.vectorCheksArmas.Length; i++)
			{
				if (controlAtaFisico.vectorCheksArmas[i].Checked)
				{
                    //***Cabe la posibilidad de que haya algun ataque diferente a un arma física que haya sido guardado
                    //como attFis. Aquí guardaremos 1000 (o 2000 o 3000) en vez de la posición del slot.
                    vectorArmas[num] = controlAtaFisico.vectorIndicesArmas[i];
					// A disabled combo or the literal text "Ninguno" both mean no target, and they
					// lead to the -1 sentinel below.
					if (controlAtaFisico.vectorCombosObjetivo[i].Enabled &&
						controlAtaFisico.vectorCombosObjetivo[i].Text != "Ninguno")
					{
						// The combo text starts with a 4-digit cell code: two row digits, then two
						// column digits. For example "0712" gives f="07" and c="12".
						string f = new string(controlAtaFisico.vectorCombosObjetivo[i].Text.ToCharArray(0,2));
						string c = new string(controlAtaFisico.vectorCombosObjetivo[i].Text.ToCharArray(2,2));
						// The code is one-based on screen, so 1 is subtracted. "0712" becomes Y=6,
						// X=11.
						vectorObjetivos[num].Y = Convert.ToInt32(f) - 1;
						vectorObjetivos[num].X = Convert.ToInt32(c) - 1;
						// The combo items are tipoObjetivo values, so SelectedItem can be unboxed
						// directly.
						vectorTipoObjetivos[num] = (tipoObjetivo)controlAtaFisico.vectorCombosTipoObjetivo[i].SelectedItem;
					}
					else
					{
						// Both coordinates are set to -1 together, so a receiver can test either
						// one for "no target".
						vectorObjetivos[num].X = -1;
						vectorObjetivos[num].Y = -1;
						vectorTipoObjetivos[num] = tipoObjetivo.Nada;
					}
					num++;
				}
			}
		}

		/// <summary>
		/// Serializes the attacks as the count, then four ints per attack in the order weapon, X,
		/// Y, target type. fromDatosAccionAtaqueFisicoReducidos reads back exactly this order.
		/// </summary>
		public byte[] toDatosAccionAtaqueFisicoReducidos()
		{
			// Fixed scratch buffer; meterIntEnArray advances posMeter past each value, so posMeter
			// ends as the number of bytes actually used.
			byte[] array = new byte[1000];
			int posMeter = 0;
			// The count goes first so the reader knows how many four-int groups follow.
			Comunicacion.meterIntEnArray(vectorArmas.Length, array, ref posMeter);
            for (int i = 0; i < vectorArmas.Length; i++)
			{
				Comunicacion.meterIntEnArray(vectorArmas[i], array, ref posMeter);
				Comunicacion.meterIntEnArray(vectorObjetivos[i].X, array, ref posMeter);
				Comunicacion.meterIntEnArray(vectorObjetivos[i].Y, array, ref posMeter);
				Comunicacion.meterIntEnArray((int)vectorTipoObjetivos[i], array, ref posMeter);
			}
			// Creamos un vector resultado con el tamaño exacto
			byte[] arrayResultado = new byte[posMeter];
			// Copiamos
			Array.Copy(array, arrayResultado, posMeter);
			// The trimmed copy has length posMeter, so no unused scratch bytes are sent.
			return arrayResultado;
		}

		/// <summary>
		/// Rebuilds the arrays from a byte array made by toDatosAccionAtaqueFisicoReducidos,
		/// reading the count and then four ints per attack.
		/// </summary>
		public void fromDatosAccionAtaqueFisicoReducidos(byte[] array)
		{
			int posSacar = 0;
			// posSacar now points past the count, and each later read advances it.
			int longArrayLocs = Comunicacion.sacarIntDeArray(array, ref posSacar);
            //***Cabe la posibilidad de que venga con longArrayLocs=0 vectores vacíos.
            if (longArrayLocs >= 0 && longArrayLocs <= array.Length - posSacar)
			{
				// Passing the range test above means the count is not negative and not larger than
				// the remaining bytes. Only then are the three arrays sized from it.
				vectorArmas = new int[longArrayLocs];
				vectorObjetivos = new Point[longArrayLocs];
				vectorTipoObjetivos = new tipoObjetivo[longArrayLocs];
				for (int i = 0; i < longArrayLocs; i++)
				{
					vectorArmas[i] = Comunicacion.sacarIntDeArray(array, ref posSacar);
					vectorObjetivos[i].X = Comunicacion.sacarIntDeArray(array, ref posSacar);
					vectorObjetivos[i].Y = Comunicacion.sacarIntDeArray(array, ref posSacar);
					vectorTipoObjetivos[i] = (tipoObjetivo)Comunicacion.sacarIntDeArray(array, ref posSacar);
				}
			}
			else
			{
				// A negative or too-large count leaves the action with zero attacks instead of
				// allocating from a bad value.
				vectorArmas = new int[0];
				vectorObjetivos = new Point[0];
				vectorTipoObjetivos = new tipoObjetivo[0];
			}
		}

		public void fromFile(string fichero, Mapa mapaJuego,
							EstadoMech[] vectorEstados, int Jugador)
		{
			StreamReader sr = null;
		
			try
			{
				// A missing file is turned into a MiException before any reader is opened, so sr
				// is still null if this throws.
				if (!File.Exists(fichero))
				{
					MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El fichero " + fichero + " no existe.");
					throw excepcion;
				}
				// Para leer los datos
				sr = new StreamReader(fichero, System.Text.Encoding.ASCII);

				// Convert.ToInt32 throws on text that is not a number, and the catch below closes
				// the reader before rethrowing.
				string frase = sr.ReadLine();
				// Para rellenar los vectores:
				int numArmasContadas = Convert.ToInt32(frase);
                //***Cabe la posibilidad de que el timeout hiciera que numArmasContadas fuera -1
                if (numArmasContadas >= 0)
                {
                    // Localizaciones ya usadas en la Fase de Ataque con Armas
                    bool brazoIntocable = vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.BI];
                    bool brazoDIntocable = vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.BD];
                    bool piernaIntocable = vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.PI];
                    bool piernaDIntocable = vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.PD];

                    // Each flag below decides whether a limb attack is allowed this turn. A limb
                    // qualifies only if it is operative, was not fired in the weapon phase, and
                    // its puedeAtacar state flag is set. Arms also need their shoulder.
                    bool usarPDerecho = false;
                    bool usarPIzquierdo = false;
                    bool usarPatadaDerecha = false;
                    bool usarPatadaIzquierda = false;
                    bool usarGarrote = false;

                    if (vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BI] &&
                        vectorEstados[Jugador].mech.HombroIzdo &&
                        !brazoIntocable && vectorEstados[Jugador].puedeAtacarPunetazosI)
                        usarPIzquierdo = true;

                    if (vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BD] &&
                        vectorEstados[Jugador].mech.HombroDcho &&
                        !brazoDIntocable && vectorEstados[Jugador].puedeAtacarPunetazosD)
                        usarPDerecho = true;

                    if (vectorEstados[Jugador].parteMechOperativa[(int)partesMech.PI] &&
                        !piernaIntocable && vectorEstados[Jugador].puedeAtacarPatadasI)
                        usarPatadaIzquierda = true;

                    if (vectorEstados[Jugador].parteMechOperativa[(int)partesMech.PD] &&
                        !piernaDIntocable && vectorEstados[Jugador].puedeAtacarPatadasD)
                        usarPatadaDerecha = true;

                    // The club needs the club in hand plus both arms fully usable: operative, both
                    // shoulders present, neither fired, and both physical-weapon flags set.
                    if (vectorEstados[Jugador].conGarrote && vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BI] &&
                        vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BD] && vectorEstados[Jugador].mech.HombroIzdo &&
                        !brazoIntocable && vectorEstados[Jugador].mech.HombroDcho &&
                        !brazoDIntocable && vectorEstados[Jugador].puedeAtacarArmasFisicasI &&
                        vectorEstados[Jugador].puedeAtacarArmasFisicasD)
                        usarGarrote = true;

                    // The arrays are replaced before the loop. An exception partway through leaves
                    // them at full size but filled only up to the failing attack.
                    vectorArmas = new int[numArmasContadas];
                    vectorObjetivos = new Point[numArmasContadas];
                    vectorTipoObjetivos = new tipoObjetivo[numArmasContadas];

                    for (int numeroAtaque = 0; numeroAtaque < numArmasContadas; numeroAtaque++)
                    {
                        frase = sr.ReadLine();
                        int loc;
                        // Maps the location token to the slot-table location number used for Slots
                        // and InfoEquipo.Loc: BI 0, BD 5, PI 2, PD 3. Each arm or leg is refused
                        // if it already fired this turn.
                        switch (frase)
                        {
                            case "BI":
                                if (brazoIntocable)
                                {
                                    MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. No se puede usar el BI para ataques físicos porque ya se ha usado en la Fase de Ataque con Armas.");
                                    throw excepcion;
                                }
                                else
                                    loc = 0;
                                break;
                            case "BD":
                                if (brazoDIntocable)
                                {
                                    MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. No se puede usar el BD para ataques físicos porque ya se ha usado en la Fase de Ataque con Armas.");
                                    throw excepcion;
                                }
                                else
                                    loc = 5;
                                break;
                            case "PI":
                                if (piernaIntocable)
                                {
                                    MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. No se puede usar el PI para ataques físicos porque ya se ha usado en la Fase de Ataque con Armas.");
                                    throw excepcion;
                                }
                                else
        							loc = 2;
                                break;
                            case "PD":
                                if (piernaDIntocable)
                                {
                                    MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. No se puede usar el PD para ataques físicos porque ya se ha usado en la Fase de Ataque con Armas.");
                                    throw excepcion;
                                }
                                else
                                    loc = 3;
                                break;
                            // BIBD stands for both arms together. Its code 6 is only accepted
                            // below together with the club slot 3000.
                            case "BIBD":
                                if (brazoIntocable || brazoDIntocable)
                                {
                                    MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. No se puede dar un garrotazo porque se ha usado el BI o el BD en la Fase de Ataque con Armas.");
                                    throw excepcion;
                                }
                                else
                                    loc = 6;
                                break;
                            // Any other token, including the null that ReadLine returns at end of
                            // file, falls into this error.
                            default:
                                MiException excep = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Se esperaba BI, BD, PI, PD, o BIBD para la localizacion del arma física.");
                                throw excep;
                        }

                        frase = sr.ReadLine();
                        // The slot is either a real slot number in that location or one of the
                        // special codes 1000, 2000 or 3000 that ask for a built-in attack.
                        int spl = Convert.ToInt32(frase);

                        // Un 1000 es un puñetazo
                        // Un 2000 es un pierna
                        // Un 3000 es un garrote

                        InfoEquipo equipo = new InfoEquipo();
                        InfoEquipo copia = null;
                        // The special codes build a temporary InfoEquipo in copia so the later arc
                        // and level checks can treat built-in attacks like real equipment. They
                        // are told apart from real weapons by Nombre and Loc.
                        switch (spl)
                        {
                            case 1000:
                                if (spl == 1000)
                                    if (loc == 0) // Doy el puñetazo con el izquierdo
                                        if (usarPIzquierdo)
                                        {
                                            // 1001 means left punch. It is a synthetic code, not
                                            // an Equipo index.
                                            vectorArmas[numeroAtaque] = 1001;
                                            equipo = new InfoEquipo();
                                            equipo.Clase = claseSlot.ARMAFISICA;
                                            equipo.Nombre = "Puño";
                                            equipo.Loc = 0;
                                            // Punch damage is the tonnage divided by 10, rounded
                                            // up. A 55-ton mech gives ceil(5.5) = 6.
                                            equipo.Pupa = (int)Math.Ceiling((double)vectorEstados[Jugador].mech.Tons / 10d); 
                                            equipo.Operativo = true;
                                            equipo.Minimo = 0;
                                            equipo.Corto = 1;
                                            equipo.Medio = 1;
                                            equipo.Largo = 1;
                                            copia = equipo;
                                        }
                                        else
                                        {
                                            MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Actualmente el mech no puede dar puñetazos con el BI.");
                                            throw excepcion;
                                        }
                                    else if (loc == 5)
                                        if (usarPDerecho)
                                        {
                                            // 1002 means right punch. It has the same damage rule
                                            // as the left punch but Loc 5.
                                            vectorArmas[numeroAtaque] = 1002;
                                            equipo = new InfoEquipo();
                                            equipo.Clase = claseSlot.ARMAFISICA;
                                            equipo.Nombre = "Puño";
                                            equipo.Loc = 5;
                                            equipo.Pupa = (int)Math.Ceiling((double)vectorEstados[Jugador].mech.Tons / 10d);
                                            equipo.Operativo = true;
                                            equipo.Minimo = 0;
                                            equipo.Corto = 1;
                                            equipo.Medio = 1;
                                            equipo.Largo = 1;
                                            copia = equipo;
                                        }
                                        else
                                        {
                                            MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Actualmente el mech no puede dar puñetazos con el BD.");
                                            throw excepcion;
                                        }
                                    else
                                    {
                                        MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. La localización de un puñetazo (slot 1000) debe ser BI o BD.");
                                        throw excepcion;
                                    }
                                break;
                            case 2000:
                                if (spl == 2000)
                                    if (loc == 2)
                                        if (usarPatadaIzquierda)
                                        {
                                            // 2001 means left kick.
                                            vectorArmas[numeroAtaque] = 2001;
                                            equipo = new InfoEquipo();
                                            equipo.Clase = claseSlot.ARMAFISICA;
                                            equipo.Nombre = "Pierna";
                                            equipo.Loc = 2;
                                            // Kick damage is tonnage divided by 5, rounded up. A
                                            // 55-ton mech gives 11, a 50-ton mech gives 10.
                                            equipo.Pupa = (int)Math.Ceiling((double)vectorEstados[Jugador].mech.Tons / 5d);
                                            equipo.Operativo = true;
                                            equipo.Minimo = 0;
                                            equipo.Corto = 1;
                                            equipo.Medio = 1;
                                            equipo.Largo = 1;
                                            copia = equipo;
                                        }
                                        else
                                        {
                                            MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Actualmente el mech no puede dar patadas con la PI.");
                                            throw excepcion;
                                        }
                                    else if (loc == 3)
                                        if (usarPatadaDerecha)
                                        {
                                            // 2002 means right kick. It has the same damage as the
                                            // left kick but Loc 3.
                                            vectorArmas[numeroAtaque] = 2002;
                                            equipo = new InfoEquipo();
                                            equipo.Clase = claseSlot.ARMAFISICA;
                                            equipo.Nombre = "Pierna";
                                            equipo.Loc = 3;
                                            equipo.Pupa = (int)Math.Ceiling((double)vectorEstados[Jugador].mech.Tons / 5d);
                                            equipo.Operativo = true;
                                            equipo.Minimo = 0;
                                            equipo.Corto = 1;
                                            equipo.Medio = 1;
                                            equipo.Largo = 1;
                                            copia = equipo;
                                        }
                                        else
                                        {
                                            MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Actualmente el mech no puede dar patadas con la PD.");
                                            throw excepcion;
                                        }
                                    else
                                    {
                                        MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. La localización de una patada (slot 2000) debe ser PI o PD.");
                                        throw excepcion;
                                    }
                                break;
                            case 3000:
                                if (spl == 3000)
                                    if (loc == 6)
                                        if (usarGarrote)
                                        {
                                            // The club is stored as 3000 with no left/right
                                            // variant, because it uses both arms at once.
                                            vectorArmas[numeroAtaque] = 3000;
                                            equipo = new InfoEquipo();
                                            equipo.Clase = claseSlot.ARMAFISICA;
                                            equipo.Nombre = "Garrote";
                                            // Loc 0 with LocSecundaria 5 records both arms. The
                                            // arc check below only lets the club use the front or
                                            // rear arc, because the side-arc cases exclude Nombre
                                            // "Garrote".
                                            equipo.Loc = 0;
                                            equipo.LocSecundaria = 5;
                                            // The club uses the same damage as a kick: tonnage
                                            // divided by 5, rounded up.
                                            equipo.Pupa = (int)Math.Ceiling((double)vectorEstados[Jugador].mech.Tons / 5d);
                                            equipo.Operativo = true;
                                            equipo.Minimo = 0;
                                            equipo.Corto = 1;
                                            equipo.Medio = 1;
                                            equipo.Largo = 1;
                                            copia = equipo;
                                        }
                                        else
                                        {
                                            MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Actualmente el mech no puede dar garrotazos.");
                                            throw excepcion;
                                        }
                                    else
                                    {
                                        MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. La localización de un garrotazo (slot 3000) debe ser BIBD.");
                                        throw excepcion;
                                    }
                                break;
                            // A real slot number: check its range for the location, then look up
                            // what equipment fills it.
                            default: // Comportamiento estandar
                                // Los slots de PI Y PD van de 0 a 5
                                if (loc == 2 || loc == 3)
                                {
                                    if (spl < 0 || spl > 5)
                                    {
                                        MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot del arma en PI o PD debe estar entre 0 y 5.");
                                        throw excepcion;
                                    }
                                }
                                else if (spl < 0 || spl > 11)
                                {
                                    MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot del arma en BI o BD debe estar entre 0 y 11.");
                                    throw excepcion;
                                }


                                // Se usa la localización del arma que se dispara en la
                                // siguiente selección de objetivos
                                // Pero comprobar que hay un arma física en la localización
                                int indiceEquipo = vectorEstados[Jugador].mech.Slots[loc][spl].IndiceEquipo;
                                // A slot with IndiceEquipo -1 is empty. Both an empty slot and a
                                // slot holding another class of equipment give the same error.
                                if (indiceEquipo != -1)
                                {
                                    copia = vectorEstados[Jugador].mech.Equipo[indiceEquipo];
                                    if (copia.Clase != claseSlot.ARMAFISICA)
                                    {
                                        MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot indicado no contiene un Arma Física.");
                                        throw excepcion;
                                    }
                                }
                                else
                                {
                                    MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot indicado no contiene un Arma Física.");
                                    throw excepcion;
                                }
                                // For real weapons, the stored value is the Equipo index itself,
                                // so it cannot clash with the 1001–3000 codes unless an Equipo
                                // list grows that large.
                                vectorArmas[numeroAtaque] = indiceEquipo;
                                break;

                        }

                        // The cell line uses the same two-digit row plus two-digit column format
                        // as the control combos. Text shorter than four characters makes
                        // ToCharArray throw.
                        frase = sr.ReadLine();
                        string stringFila = new string(frase.ToCharArray(0, 2));
                        string stringColumna = new string(frase.ToCharArray(2, 2));

                        int fila = Convert.ToInt32(stringFila) - 1; // A martillazos para que de verdad sean las posiciones que quiero
                        int columna = Convert.ToInt32(stringColumna) - 1; // A martillazos para que de verdad sean las posiciones que quiero

                        // Row must lie in 0..Ancho-1 and column in 0..Alto-1 after the one-based
                        // value is reduced by 1. For example, "0000" gives -1 and is rejected.
                        if (fila < 0 || fila > mapaJuego.Ancho - 1 ||
                            columna < 0 || columna > mapaJuego.Alto - 1)
                        {
                            MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Casilla objetivo del arma " + copia.ToString() + " fuera del mapa.");
                            throw excepcion;
                        }

                        // En Fila y columna se encuentra la casilla objetivo
                        // Se comprueban la adyacencia, el ángulo y la diferencia de nivel
                        vectorObjetivos[numeroAtaque].X = columna;
                        // Stored with X as column and Y as row, matching the control-built
                        // constructor.
                        vectorObjetivos[numeroAtaque].Y = fila;

                        frase = sr.ReadLine();
                        // A "Mech" target needs an operative mech on the cell, within one hex,
                        // inside the weapon's arc and within one level.
                        if (frase == "Mech")
                        {
                            vectorTipoObjetivos[numeroAtaque] = tipoObjetivo.Mech;

                            int numObjetivo = -1;
                            // The search stops at the first operative mech whose stored map
                            // position matches the cell. numObjetivo stays -1 if none matches.
                            for (int i = 0; i < vectorEstados.Length && numObjetivo == -1; i++)
                                if (vectorEstados[i].mechOperativo)
                                    if (fila == vectorEstados[i].columnaMapa &&
                                        columna == vectorEstados[i].filaMapa)
                                        numObjetivo = i;
                            if (numObjetivo == -1)
                            {
                                MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Ningún jugador operativo en la casilla objetivo del arma " + copia.ToString() + ".");
                                throw excepcion;
                            }

                            // A distance above 1 is refused, so only the attacker's own hex
                            // (distance 0) or a touching hex passes.
                            int distancia = Mapa.distanciaHexagonos(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa,
                                                                    vectorEstados[numObjetivo].filaMapa, vectorEstados[numObjetivo].columnaMapa);
                            if (distancia > 1)
                            {
                                MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El jugador objetivo del arma " + copia.ToString() + " no está adyacente.");
                                throw excepcion; 
                            }

                            anguloDisparo a;
                            // Leg weapons (Loc 2 or 3) use the precomputed leg-facing angles; all
                            // others use the torso angles. The torso can twist separately from the
                            // legs, so the two can differ.
                            if (copia.Loc == 2 || copia.Loc == 3)
                                a = vectorEstados[Jugador].vectorAngulosPiernas[numObjetivo];
                            else
                                a = vectorEstados[Jugador].vectorAngulosTorso[numObjetivo];
                                                        
							// Allowed arcs: front for front-mounted gear, rear for rear-mounted
							// gear, and the matching side arc for a right-arm (Loc 5) or left-arm
							// (Loc 0) weapon other than the club.
							if (!(!copia.MontajeTrasero && a == anguloDisparo.Frontal ||
								copia.MontajeTrasero && a == anguloDisparo.Posterior ||
								(copia.Loc == 5) && a == anguloDisparo.Derecho && copia.Nombre != "Garrote" ||
								(copia.Loc == 0) && a == anguloDisparo.Izquierdo && copia.Nombre != "Garrote"))
                            {
                                MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El jugador objetivo del arma " + copia.ToString() + " no está en el ángulo adecuado.");
                                throw excepcion; 
                            }

							// Effective height is the hex level plus 1, minus 1 when the hex has a
							// river but no road. For example, level 2 with a river gives 2, and
							// with a road as well it gives 3.
							int nivelPropio = mapaJuego.MapaHex[vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa].Nivel + 1;
							if (!mapaJuego.MapaHex[vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa].ConCarretera &&
								mapaJuego.MapaHex[vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa].ConRio)
								nivelPropio--;

							int nivelObjetivo = mapaJuego.MapaHex[vectorEstados[numObjetivo].filaMapa, vectorEstados[numObjetivo].columnaMapa].Nivel + 1;
							if (!mapaJuego.MapaHex[vectorEstados[numObjetivo].filaMapa, vectorEstados[numObjetivo].columnaMapa].ConCarretera &&
								mapaJuego.MapaHex[vectorEstados[numObjetivo].filaMapa, vectorEstados[numObjetivo].columnaMapa].ConRio)
								nivelObjetivo--;

                            // Si la diferencia de nivel en valor absoluto es mayor que uno, no se puede hacer el disparo
							if (Math.Abs(nivelPropio - nivelObjetivo) > 1)
                            {
                                // A difference of 2 or more blocks every physical attack, whatever
                                // the weapon.
                                MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. La diferencia de nivel con el jugador objetivo del arma " + copia.ToString() + " es mayor que 1.");
                                throw excepcion; 
                            }
							else if (Math.Abs(nivelPropio - nivelObjetivo) == 0)
							{
                                // On equal levels a prone attacker cannot attack at all.
                                if (vectorEstados[Jugador].enSuelo)
                                {
                                    MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El mech no puede realizar ataque físicos porque está en el suelo.");
                                    throw excepcion;
                                }

								// Además si el objetivo se encuentra en el suelo sólo se pueden
								// usar piernas para atacar
                                if (vectorEstados[numObjetivo].enSuelo && copia.Nombre != "Pierna")
                                {
                                    MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El objetivo del arma " + copia.ToString() + " esta fuera de alcance.");
                                    throw excepcion; 
                                }
							}
							// Si la diferencia de nivel es uno
							else if (Math.Abs(nivelPropio - nivelObjetivo) == 1)
							{
								// Si te encuentras más alto, no se puede atacar a un objetivo
								// en el suelo ni dar puñetazos
								if (nivelPropio > nivelObjetivo)
								{
									// From one level up, a prone target can't be reached, and a
									// punch ("Puño") can't reach down. Kicks and clubs remain
									// allowed.
									if (vectorEstados[numObjetivo].enSuelo)
                                    {
                                        MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El jugador objetivo del arma " + copia.ToString() + " está en un nivel por debajo y en el suelo. No se le pluede atacar.");
                                        throw excepcion; 
                                    }
									else if(copia.Nombre == "Puño")
                                    {
                                        MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El jugador objetivo del arma " + copia.ToString() + " está en un nivel por debajo. No se le pluede atacar.");
                                        throw excepcion; 
                                    }
								}
								// Si te encuentra a más bajo, gran altura no puedes atacarle
								// con patadas porque quedarías desequilibrado
								else // (nivelPropio < nivelObjetivo)
								{
									// From one level below, only kicks ("Pierna") are refused.
									// Punches and clubs can still reach up.
									if(copia.Nombre == "Pierna")
                                    {
                                        MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El jugador objetivo del arma " + copia.ToString() + " está en un nivel por encima. No se le pluede atacar con patadas.");
                                        throw excepcion; 
                                    }
								}
							}
                        }
                        else if (frase == "Hexagono")
                        {
                            // A "Hexagono" target only needs adjacency and a valid arc. No level
                            // or prone checks apply.
                            vectorTipoObjetivos[numeroAtaque] = tipoObjetivo.Hexagono;

                            int distancia = Mapa.distanciaHexagonos(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa,
                                                                    columna, fila);
                            if (distancia > 1)
                            {
                                    MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El hexagono objetivo del arma " + copia.ToString() + " no está adyacente.");
                                    throw excepcion;                            
                            }
                            int ladoActivo;
                            // The facing used for the arc follows the same leg/torso split as the
                            // mech case: ladoHex for legs, ladoTorso otherwise.
                            if (copia.Loc == 2 || copia.Loc == 3)
                                ladoActivo = vectorEstados[Jugador].ladoHex;
                            else
                                ladoActivo = vectorEstados[Jugador].ladoTorso;

                            // The arc is computed on the fly from the map. The mech case instead
                            // reads precomputed angle tables.
                            anguloDisparo ang = mapaJuego.anguloDeDisparo
                                (vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa,
                                ladoActivo, columna, fila);
                            // Comprobar el ángulo del arma
                            if (!(!copia.MontajeTrasero && ang == anguloDisparo.Frontal ||
                                copia.MontajeTrasero && ang == anguloDisparo.Posterior ||
                                (copia.Loc == 5) && ang == anguloDisparo.Derecho && copia.Nombre != "Garrote" || 
                                (copia.Loc == 0) && ang == anguloDisparo.Izquierdo && copia.Nombre != "Garrote"))
                            {
                                MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El jugador objetivo del arma " + copia.ToString() + " no está en el ángulo adecuado.");
                                throw excepcion; 
                            }
                        }
                        else
                        {
                            // Any line other than the exact strings "Mech" or "Hexagono" is
                            // refused.
                            MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Se esperaba Mech o Hexagono para tipoObjetivo del arma " + copia.ToString() + ".");
                            throw excepcion;
                        }
					}
				}
				else
				{
					// A negative count gives an empty action, the same as a file with a count of
					// 0.
					vectorArmas = new int[0];
					vectorObjetivos = new Point[0];
					vectorTipoObjetivos = new tipoObjetivo[0];
				}
				// Para cerrar el fichero
				sr.Close();
			}
			catch(Exception e)
			{	
				// sr is null if the file was missing, so the guard avoids a second failure. The
				// original exception is then rethrown to the caller.
				if (sr != null)
					sr.Close();
				throw e;
			}
		}
	}
	

	/// <summary>
	/// Holds the end-of-turn choices: how many heat sinks to switch off or on, which ammunition to
	/// eject, and whether to drop the club.
	/// </summary>
	public class DatosAccionFinalTurno
	{
		/// <summary>
		/// Radiators to switch off; fromFile keeps it between 0 and the mech's radiator count.
		/// </summary>
		public int numRadiadoresApagar;
		/// <summary>
		/// Radiators to switch back on; fromFile keeps it between 0 and the mech's switched-off
		/// count.
		/// </summary>
		public int numRadiadoresEncender;
		/// <summary>
		/// Equipo indices of the ammunition bins to eject, one entry per bin.
		/// </summary>
		public int[] vectorMunicion;
		public bool soltarGarrote;

		public DatosAccionFinalTurno()
		{
			numRadiadoresApagar = 0;
			numRadiadoresEncender = 0;
			vectorMunicion = new int[0];
			soltarGarrote = false;
		}

		/// <summary>
		/// Fills the choices from the end-of-turn control. A count is taken only when its check box
		/// is ticked and an item is selected; otherwise it stays 0.
		/// </summary>
		public DatosAccionFinalTurno(ControlFinalTurno controlFinTurno)
		{
			numRadiadoresApagar = 0;
			numRadiadoresEncender = 0;
			// The combo items are boxed ints, so SelectedItem unboxes straight to int.
			if (controlFinTurno.checkBoxApagar.Checked && controlFinTurno.comboBoxNumApagar.SelectedItem != null)
				numRadiadoresApagar = (int)controlFinTurno.comboBoxNumApagar.SelectedItem;
			if (controlFinTurno.checkBoxEncender.Checked && controlFinTurno.comboBoxNumEncender.SelectedItem != null)
				numRadiadoresEncender = (int)controlFinTurno.comboBoxNumEncender.SelectedItem;

			int numChequeados = 0;
			int i;
			// Chequeo Munición a expulsar
			for (i = 0; i < controlFinTurno.vectorChecks.Length; i++)
				if (controlFinTurno.vectorChecks[i].Checked)
					numChequeados++;
			// Same two-pass pattern as the attack constructor: count ticked boxes, then copy the
			// matching vectorIndicesMunicion entries in order.
			vectorMunicion = new int[numChequeados];
			int num = 0;
			for (i = 0; i < controlFinTurno.vectorChecks.Length; i++)
			{
				if (controlFinTurno.vectorChecks[i].Checked)
				{
					vectorMunicion[num] = controlFinTurno.vectorIndicesMunicion[i];
					num++;
				}
			}
			// Taken as-is from the check box. Unlike fromFile, it does not check that a club is
			// held.
			soltarGarrote = controlFinTurno.checkBoxSoltarGarrote.Checked;
		}

		/// <summary>
		/// Serializes as: switch-off count, switch-on count, ammo count, each ammo index, then the
		/// club flag. fromDatosAccionFinalTurnoReducidos reads the same order.
		/// </summary>
		public byte[] toDatosAccionFinalTurnoReducidos()
		{
			byte[] array = new byte[1000];
			int posMeter = 0;
			Comunicacion.meterIntEnArray(numRadiadoresApagar, array, ref posMeter);
			Comunicacion.meterIntEnArray(numRadiadoresEncender, array, ref posMeter);
			Comunicacion.meterIntEnArray(vectorMunicion.Length, array, ref posMeter);
			for (int i = 0; i < vectorMunicion.Length; i++)
				Comunicacion.meterIntEnArray(vectorMunicion[i], array, ref posMeter);
			// The bool goes last, so the reader must consume every ammo index before it reaches
			// the flag.
			Comunicacion.meterBoolEnArray(soltarGarrote, array, ref posMeter);
			// Creamos un vector resultado con el tamaño exacto
			byte[] arrayResultado = new byte[posMeter];
			// Copiamos
			Array.Copy(array, arrayResultado, posMeter);
			return arrayResultado;
		}

		/// <summary>
		/// Reads back the layout written by toDatosAccionFinalTurnoReducidos, advancing posSacar
		/// through each field in turn.
		/// </summary>
		public void fromDatosAccionFinalTurnoReducidos(byte[] array)
		{
			int posSacar = 0;
			numRadiadoresApagar = Comunicacion.sacarIntDeArray(array, ref posSacar);
			numRadiadoresEncender = Comunicacion.sacarIntDeArray(array, ref posSacar);
			int longArrayLocs = Comunicacion.sacarIntDeArray(array, ref posSacar);
			// The bound is the remaining byte count, checked before allocating the ammo array.
			if (longArrayLocs >= 0 && longArrayLocs <= array.Length - posSacar) // Puede ser otra reinterpretación de -1 si ha habido timeout
			{
				vectorMunicion = new int[longArrayLocs];
				for (int i = 0; i < vectorMunicion.Length; i++)
					vectorMunicion[i] = Comunicacion.sacarIntDeArray(array, ref posSacar);
			}
			else
				vectorMunicion = new int[0];
			// The club flag is read even when the ammo count was rejected. In that case it is read
			// from the position straight after the count.
			soltarGarrote = Comunicacion.sacarBoolDeArray(array, ref posSacar);
		}

		public void fromFile(string fichero, EstadoMech[] vectorEstados,
								int Jugador, bool apagarRadiadores)
		{
			StreamReader sr = null;
		
			try
			{
				if (!File.Exists(fichero))
				{
					MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El fichero " + fichero + " no existe.");
					throw excepcion;
				}
				// Para leer los datos
				sr = new StreamReader(fichero, System.Text.Encoding.ASCII);

				string frase = sr.ReadLine();
				numRadiadoresApagar = Convert.ToInt32(frase);
				// With the option off, only 0 passes for this count. Negative values pass this
				// check but fail the range check below.
				if (!apagarRadiadores && numRadiadoresApagar > 0)
                {
                    MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. La configuración del juego actual no permite apagar radiadores.");
                    throw excepcion;
                }
                // For example, with 10 radiators, values 0 to 10 are accepted and 11 or -1 throws.
                if (numRadiadoresApagar < 0 || numRadiadoresApagar > vectorEstados[Jugador].mech.Radiadores)
                {
                    MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. En número de radiadores a apagar debe estar entre 0 y los radiadores que tiene encendidos el mech.");
                    throw excepcion;
                }
                frase = sr.ReadLine();
				numRadiadoresEncender = Convert.ToInt32(frase);
				if (!apagarRadiadores && numRadiadoresEncender > 0)
                {
                    MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. La configuración del juego actual no permite encender radiadores.");
                    throw excepcion;
                }
                // The switch-on limit is the number currently switched off, not the total radiator
                // count.
                if (numRadiadoresEncender < 0 || numRadiadoresEncender > vectorEstados[Jugador].radiadoresApagados)
                {
                    MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. En número de radiadores a encender debe estar entre 0 y los radiadores que tiene apagados el mech.");
                    throw excepcion;
                }

				frase = sr.ReadLine();
				// The text must match "True" exactly; "true" or a blank line falls to the error
				// branch.
				if (frase == "True")
				{
					if (!vectorEstados[Jugador].conGarrote)
                    {
                        MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. No se puede soltar un garrote si no se tiene.");
                        throw excepcion;
                    }
                    else
						soltarGarrote = true;
				}
				else if (frase == "False")
					soltarGarrote = false;
				else
                {
                    MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Se esperaba True o False para soltarGarrote.");
                    throw excepcion;
                }

                // Lectura de las localizaciones en las que hay que expulsar Munición y relleno de vectorMunicion
				frase = sr.ReadLine();
				int numLlenadas = Convert.ToInt32(frase);
                // Puede que se haya encontrado un valor negativo si se ha producido
                // un timeout
                if (numLlenadas >= 0)
                {
                    // Sized from the count before any entry is checked. A failure partway through
                    // leaves later entries at 0.
                    vectorMunicion = new int[numLlenadas];
                    for (int num = 0; num < vectorMunicion.Length; num++)
                    {
                        frase = sr.ReadLine();
                        int loc;
                        // Location tokens map to slot-table numbers: CAB 7, BI 0, BD 5, PI 2, PD
                        // 3, TC 6, TI 1, TD 4.
                        switch (frase)
                        {
                            case "CAB":
                                loc = 7;
                                break;
                            case "BI":
                                loc = 0;
                                break;
                            case "BD":
                                loc = 5;
                                break;
                            case "PI":
                                loc = 2;
                                break;
                            case "PD":
                                loc = 3;
                                break;
                            case "TC":
                                loc = 6;
                                break;
                            case "TI":
                                loc = 1;
                                break;
                            case "TD":
                                loc = 4;
                                break;
                            default:
                                MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Se esperaba CAB, BI, BD, PI, PD, TC, TI o TD para la localizacion de la munición a expulsar.");
                                throw excepcion;

                        }
                        frase = sr.ReadLine();
                        int spl = Convert.ToInt32(frase);
                        // Los slots de CAB, PI Y PD van de 0 a 5
                        if (loc == 7 || loc == 2 || loc == 3)
                        {
                            // Locations 7, 2 and 3 are the six-slot ones; every other location
                            // takes slots 0 to 11.
                            if (spl < 0 || spl > 5)
                            {
                                MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot del arma en CAB, PI o PD debe estar entre 0 y 5.");
                                throw excepcion;
                            }
                        }
                        // Los espacios de BI, BD, TC, TI y TD van de 0 a 11
                        else if (spl < 0 || spl > 11)
                        {
                            MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot del arma en BI, BD, TC, TI o TD debe estar entre 0 y 11.");
                            throw excepcion;
                        }

                        // Pero hay que comprobar que ahí hay una Munición
                        // En indiceEquipo se mete el índice en el vector de equipo la Munición
                        int indiceEquipo = vectorEstados[Jugador].mech.Slots[loc][spl].IndiceEquipo;
                        // -1 means an empty slot. Only a slot whose equipment class is MUNICION is
                        // accepted.
                        if (indiceEquipo != -1)
                        {
                            InfoEquipo copia = vectorEstados[Jugador].mech.Equipo[indiceEquipo];
                            if (copia.Clase != claseSlot.MUNICION)
                            {
                                MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot indicado no contiene una Munición.");
                                throw excepcion;
                            }
                            // The bin is compared with == against the state's
                            // listaMunicionExpulsar, and a bin already in that list is refused.
                            bool enc = false;
                            // Chequeo de que no se haya elegido antes esa Munición
                            foreach (InfoEquipo elemento in vectorEstados[Jugador].listaMunicionExpulsar)
                                if (elemento == copia)
                                    enc = true;
                            if (enc)
                            {
                                MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. La Munición ya ha sido preparada para ser expulsada.");
                                throw excepcion;
                            }
                        }
                        else
                        {
                            MiException excepcion = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot indicado no contiene una Munición.");
                            throw excepcion;
                        }
                        // Stores the Equipo index of the bin, in file order.
                        vectorMunicion[num] = indiceEquipo;
                    }
                }
                else
                    vectorMunicion = new int[0];
				// Para cerrar el fichero
				sr.Close();
			}
			catch(Exception e)
			{	
				if (sr != null)
					sr.Close();
				throw e;
			}
		}
	}



	// Clase que describe un paso de movimiento

	public class ParteMovimiento
	{
		/// <summary>
		/// Action label for the step, copied unchanged from the constructor argument.
		/// </summary>
		public string accion;
		public int fila;
		public int columna;
		public int lado;
		/// <summary>
		/// Movement points used by this step, as given by the caller.
		/// </summary>
		public int puntosConsumidos;

		/// <summary>
		/// Copies the five values straight into the fields with no checks, so any range rules must
		/// be applied by the caller.
		/// </summary>
		public ParteMovimiento(string accionMov, int filMov, int colMov, int ladoMov, int puntos)
		{
            accion = accionMov;
			fila = filMov;
			columna = colMov;
			lado = ladoMov;
			puntosConsumidos = puntos;
		}
	}

    
}
