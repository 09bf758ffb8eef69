using System;
using System.Collections;
using System.Windows.Forms;

namespace BattleTech
{
	public partial class Juego
	{              
		// EVENTOS *******************************************************************
		public event delegadoNuevoTurno EventoNuevoTurno;
		public event delegadoTextoLog EventoTextoLog;
		public event delegadoCambioViento EventoCambioViento;
		public event delegadoPintarHexagono EventoPintarHexagono;
		public event delegadoPintarMechsMapa EventoPintarMechsMapa;
		public event delegadoActualizarFormulario EventoActualizarFormulario;
		public event delegadoJuegoTerminado EventoJuegoTerminado;
		public event delegadoPonerControlMovimiento EventoPonerControlMovimiento;
		public event delegadoPonerControlReaccion EventoPonerControlReaccion;
		public event delegadoPonerControlAtaqueArmas EventoPonerControlAtaqueArmas;
		public event delegadoPonerControlAtaqueFisico EventoPonerControlAtaqueFisico;
		public event delegadoPonerControlFinalTurno EventoPonerControlFinalTurno;
		public event delegadoQuitarControl EventoQuitarControl;
		public event delegadoHexagonoModificado EventoHexagonoModificado;
		public event delegadoAmputarMiembro EventoAmputarMiembro;
		public event delegadoImpactoCritico EventoImpactoCritico;
		public event delegadoResultadoAccion EventoResultadoAccion;
		public event delegadoEstadoMechModificado EventoEstadoMechModificado;
		public event delegadoEstadoMechModificado EventoVidaMechModificada;
		public event delegadoMensaje EventoMensaje;

		// ***************************************************************************

		// VARIABLES GLOBALES **********************************************************
		FormPrincipal FPrincipal = null;
		FormServidorBT FServidor = null;
		int numJugadores;
		public int[] vectorNumerosJugador;
		double[] vectorIniciativas;
		Random generador;
		DatosConfiguracion configJuego;
		int Turno;
		int indiceJugador;
		public int Jugador;
		public Mapa mapaJuego;
		public EstadoMech[] vectorEstados;
		faseJuego faseActual;
		DatosAccionMovimiento datosAccionMov;
		DatosAccionReaccion datosAccionReac;
		DatosAccionAtaqueArmas datosAccionAtaArmas;
		DatosAccionAtaqueFisico datosAccionAtaFisico;
		DatosAccionFinalTurno datosAccionFinTurno;		
		int jugadoresOperativos;
		ArrayList listaFuego;
		public DatosClientes[] vectorClientes;
		// ***************************************************************************

		// CONSTRUCTOR *****************************************************************
		public Juego( FormPrincipal FP, ref Mech[] vectorMechs, ref Mapa mapa, ref DatosConfiguracion config )
		{
			FPrincipal = FP;

			// The handlers are attached here and detached in manejadorLimpiarJuego. Removing a new
			// delegate works because delegates compare equal by target and method.
			FP.EventoPulsacionBotonAceptar += new delegadoBotonAceptar( manejadorPulsacionBotonAceptar );
			FP.EventoLimpiarJuego += new delegadoLimpiarJuego( manejadorLimpiarJuego );
			
			configJuego = config;

			// Two games created within the same tick get the same random sequence.
			generador = new Random( ( Int32 )( DateTime.Now.Ticks ) );

			mapaJuego = mapa;
			numJugadores = vectorMechs.Length;
			jugadoresOperativos = numJugadores;			
			listaFuego = new ArrayList();

			vectorEstados = new EstadoMech[ numJugadores ];

			int i;
			bool hayMech;
			for ( i = 0; i < numJugadores; i++ )					
			{
				do
				{
					hayMech = false;
					// The position is drawn at random and redrawn until no earlier player shares
					// the hex. The map needs at least as many hexes as players for the loop to
					// end. Row is in 0..Alto-1, column in 0..Ancho-1 and side in 0..5, since the
					// upper bound of Next is exclusive.
					vectorEstados[ i ] = new EstadoMech( numJugadores, ref vectorMechs[ i ], generador.Next( 0, mapa.Alto ),
						generador.Next( 0, mapa.Ancho ), generador.Next( 0, 6 ) );
					for ( int j = 0; j < i; j++ )	
						if ( vectorEstados[ j ].filaMapa == vectorEstados[ i ].filaMapa &&						
							vectorEstados[ j ].columnaMapa == vectorEstados[ i ].columnaMapa )
							hayMech = true;
				} while ( hayMech ); // Hexágono repetido
			}
		}

		public Juego( FormServidorBT FS, ref DatosClientes[] vectorDatosClientes, ref Mapa mapa, ref DatosConfiguracion config )
		{
			FServidor = FS;

			FS.EventoPulsacionBotonAceptar += new delegadoBotonAceptar( manejadorPulsacionBotonAceptar );
			FS.EventoLimpiarJuego += new delegadoLimpiarJuego( manejadorLimpiarJuego );
			FS.EventoMatarJugador += new delegadoMatarJugador( manejadorMatarJugador );

			vectorClientes = vectorDatosClientes;
			
			configJuego = config;

			generador = new Random( ( Int32 )( DateTime.Now.Ticks ) );

			mapaJuego = mapa;
			numJugadores = vectorDatosClientes.Length;
			listaFuego = new ArrayList();

			vectorEstados = new EstadoMech[ numJugadores ];

			jugadoresOperativos = 0;
			int i;
			bool hayMech;
			for ( i = 0; i < numJugadores; i++ )
			{
				// Only connected clients get a mech on the map and count as operative. Null or
				// disconnected slots get a placeholder state with mechOperativo false, so every
				// index in vectorEstados is non-null.
				if ( vectorDatosClientes[ i ] != null && vectorDatosClientes[ i ].clienteConectado )																		
				{
					jugadoresOperativos++;
					do
					{
						hayMech = false;
						vectorEstados[ i ] = new EstadoMech( numJugadores, ref vectorDatosClientes[ i ].mech,
							generador.Next( 0, mapa.Alto ), generador.Next( 0, mapa.Ancho ),
							generador.Next( 0, 6 ) );
						// Placeholder slots are skipped here, so only real mechs block a hex.
						for ( int j = 0; j < i; j++ )	
							if ( vectorEstados[ j ].mechOperativo &&
								vectorEstados[ j ].filaMapa == vectorEstados[ i ].filaMapa &&						
								vectorEstados[ j ].columnaMapa == vectorEstados[ i ].columnaMapa )								
								hayMech = true;
					} while ( hayMech ); // Hexágono repetido
				}
				else
				{
					// This placeholder is sized by MaxJugadores from the configuration, not by the
					// number of clients.
					vectorEstados[ i ] = new EstadoMech( configJuego.MaxJugadores );
					vectorEstados[ i ].mechOperativo = false;
				}
			}
		}
		// ********************************************************************************
		
		// MANEJADORES DE EVENTOS *********************************************************
		void manejadorPulsacionBotonAceptar( object datosAccion, bool jugadorAutomatico )
		{
			string msgFallo = "";

			switch ( faseActual )
			{
				case faseJuego.Movimiento:
					datosAccionMov = ( DatosAccionMovimiento )datosAccion;							
					if ( !comprobarMovimientoJugador( ref msgFallo ) ) // Si el movimiento del jugador no es correcto
					{
						EventoResultadoAccion( Jugador, faseActual, false, msgFallo );
						// For an automatic player an invalid action is replaced by an empty one
						// and accepted, so the turn always advances. A human player only gets the
						// failure message and must press accept again.
						if ( jugadorAutomatico )
						{							
							datosAccionMov = new DatosAccionMovimiento();
							vectorEstados[ Jugador ].MovimientoTurno = new DatosMovimiento( datosAccionMov );
							aceptarMovimientoJugador();
						}
					}
					else // Si el movimiento es correcto, pasa a la siguiente fase del juego
					{							
						EventoResultadoAccion( Jugador, faseActual, true, msgFallo );
						aceptarMovimientoJugador();
					}
					break;

				case faseJuego.Reaccion:
					datosAccionReac = ( DatosAccionReaccion )datosAccion;							
					if ( !comprobarReaccionJugador( ref msgFallo ) ) // Si la reacción del jugador no es correcta
					{
						EventoResultadoAccion( Jugador, faseActual, false, msgFallo );
						if ( jugadorAutomatico )
						{							
							datosAccionReac = new DatosAccionReaccion();
							aceptarReaccionJugador();
						}
					}
					else // Si la reacción es correcta, pasa a la siguiente fase del juego
					{							
						EventoResultadoAccion( Jugador, faseActual, true, msgFallo );
						aceptarReaccionJugador();
					}
					break;

				case faseJuego.AtaqueArmas:
					datosAccionAtaArmas = ( DatosAccionAtaqueArmas )datosAccion;							
					if ( !comprobarAtaqueArmasJugador( ref msgFallo ) ) // Si el ataque con armas del jugador no es correcto
					{
						EventoResultadoAccion( Jugador, faseActual, false, msgFallo );
						if ( jugadorAutomatico )
						{							
							datosAccionAtaArmas = new DatosAccionAtaqueArmas();
							vectorEstados[ Jugador ].AtaqueArmasTurno = new DatosAtaqueArmas( datosAccionAtaArmas,
								vectorEstados[ Jugador ].mech );
							aceptarAtaqueArmasJugador();
						}
					}
					else // Si el ataque es correcto, pasa a la siguiente fase del juego
					{							
						EventoResultadoAccion( Jugador, faseActual, true, msgFallo );
						aceptarAtaqueArmasJugador();
					}
					break;

				case faseJuego.AtaqueFisico:
					datosAccionAtaFisico = ( DatosAccionAtaqueFisico )datosAccion;							
					if ( !comprobarAtaqueFisicoJugador( ref msgFallo ) ) // Si el ataque físico del jugador no es correcto
					{
						EventoResultadoAccion( Jugador, faseActual, false, msgFallo );
						if ( jugadorAutomatico ) 
						{							
							datosAccionAtaFisico = new DatosAccionAtaqueFisico();
							vectorEstados[ Jugador ].AtaqueFisicoTurno = new DatosAtaqueFisico( datosAccionAtaFisico,
								vectorEstados[ Jugador ].mech );
							aceptarAtaqueFisicoJugador();
						}
					}
					else // Si el ataque es correcto, pasa a la siguiente fase del juego
					{							
						EventoResultadoAccion( Jugador, faseActual, true, msgFallo );
						aceptarAtaqueFisicoJugador();
					}
					break;

				case faseJuego.FinalTurno:
					datosAccionFinTurno = ( DatosAccionFinalTurno )datosAccion;			
					if ( !comprobarFinalTurnoJugador( ref msgFallo ) ) // Si el final de turno del jugador no es correcto
					{
						EventoResultadoAccion( Jugador, faseActual, false, msgFallo );
						if ( jugadorAutomatico ) 
						{							
							datosAccionFinTurno = new DatosAccionFinalTurno();
							vectorEstados[ Jugador ].FinTurno = new DatosFinTurno( datosAccionFinTurno,
								vectorEstados[ Jugador ].mech );
							aceptarFinalTurnoJugador();
						}
					}
					else // Si el final de turno es correcto, pasa a la siguiente fase del juego
					{							
						EventoResultadoAccion( Jugador, faseActual, true, msgFallo );
						aceptarFinalTurnoJugador();
					}
					break;

				default: // No hay fase, hay que salir
					break;
			}
		}

		void manejadorLimpiarJuego()
		{			
			EventoQuitarControl();

			if ( FServidor != null )
			{
				FServidor.EventoPulsacionBotonAceptar -= new delegadoBotonAceptar( manejadorPulsacionBotonAceptar );						
				FServidor.EventoLimpiarJuego -= new delegadoLimpiarJuego( manejadorLimpiarJuego );						
				FServidor.EventoMatarJugador -= new delegadoMatarJugador( manejadorMatarJugador );						
			}
			if ( FPrincipal != null )
			{
				FPrincipal.EventoPulsacionBotonAceptar -= new delegadoBotonAceptar( manejadorPulsacionBotonAceptar );						
				FPrincipal.EventoLimpiarJuego -= new delegadoLimpiarJuego( manejadorLimpiarJuego );						
			}
		}

		// El servidor usa este manejador para matar el jugador cuando se ha desconectado
		void manejadorMatarJugador( int indiceCliente )
		{
			if ( vectorEstados[ indiceCliente ].mechOperativo ) // Si el jugador no ha muerto ya
			{
				// When the player who left is the one whose turn it is, an empty action is
				// submitted for them so the other players are not blocked waiting.
				if ( Jugador == indiceCliente ) // Si es el turno del jugador muerto, los demás deben esperar
					switch ( faseActual )
					{
						case faseJuego.Movimiento: // Si está en el movimiento se mueve automáticamente para dar paso a los demás jugadores
							datosAccionMov = new DatosAccionMovimiento();
							// The destination is the current hex and side, so the empty move
							// leaves the mech where it is.
							datosAccionMov.filaDestino = vectorEstados[ Jugador ].filaMapa;
							datosAccionMov.columnaDestino = vectorEstados[ Jugador ].columnaMapa;
							datosAccionMov.ladoDestino = vectorEstados[ Jugador ].ladoHex;
							vectorEstados[ Jugador ].MovimientoTurno = new DatosMovimiento( datosAccionMov );													
							// The mech is marked non-operative before the phase is accepted, so
							// the following phases and turns skip this player.
							vectorEstados[ Jugador ].mechOperativo = false;
							vectorEstados[ Jugador ].ultimaFase = faseActual;
							vectorEstados[ Jugador ].ultimoTurno = Turno;
							
							jugadoresOperativos--;
							// The phase only continues while at least two operative players
							// remain. Otherwise the game ends instead of advancing.
							if ( jugadoresOperativos > 1 )
								aceptarMovimientoJugador();
							else
								terminarJuego();
							break;

						case faseJuego.Reaccion: // Si está en la reacción, no pasa nada porque no da opción a ser automática
							datosAccionReac = new DatosAccionReaccion();
							vectorEstados[ Jugador ].mechOperativo = false;
							vectorEstados[ Jugador ].ultimaFase = faseActual;
							vectorEstados[ Jugador ].ultimoTurno = Turno;
							
							jugadoresOperativos--;
							if ( jugadoresOperativos > 1 )
								aceptarReaccionJugador();
							else
								terminarJuego();
							break;

						case faseJuego.AtaqueArmas: // Si está en el ataque de armas se hace automáticamente
							datosAccionAtaArmas = new DatosAccionAtaqueArmas();
							vectorEstados[ Jugador ].AtaqueArmasTurno = new DatosAtaqueArmas( datosAccionAtaArmas,
								vectorEstados[ Jugador ].mech );
							vectorEstados[ Jugador ].mechOperativo = false;
							vectorEstados[ Jugador ].ultimaFase = faseActual;
							vectorEstados[ Jugador ].ultimoTurno = Turno;
							
							jugadoresOperativos--;
							if ( jugadoresOperativos > 1 )
								aceptarAtaqueArmasJugador();
							else
								terminarJuego();
							break;
							
						case faseJuego.AtaqueFisico: // Si está en el ataque fisico se hace automáticamente
							datosAccionAtaFisico = new DatosAccionAtaqueFisico();
							vectorEstados[ Jugador ].AtaqueFisicoTurno = new DatosAtaqueFisico( datosAccionAtaFisico,
								vectorEstados[ Jugador ].mech );
							vectorEstados[ Jugador ].mechOperativo = false;
							vectorEstados[ Jugador ].ultimaFase = faseActual;
							vectorEstados[ Jugador ].ultimoTurno = Turno;
							
							jugadoresOperativos--;
							if ( jugadoresOperativos > 1 )
								aceptarAtaqueFisicoJugador();
							else
								terminarJuego();
							break;

						case faseJuego.FinalTurno: // Si está en el final del turno se hace automáticamente							
							datosAccionFinTurno = new DatosAccionFinalTurno();
							vectorEstados[ Jugador ].FinTurno = new DatosFinTurno( datosAccionFinTurno,
								vectorEstados[ Jugador ].mech );
							vectorEstados[ Jugador ].mechOperativo = false;
							vectorEstados[ Jugador ].ultimaFase = faseActual;
							vectorEstados[ Jugador ].ultimoTurno = Turno;
							
							jugadoresOperativos--;
							if ( jugadoresOperativos > 1 )
								aceptarFinalTurnoJugador();								
							else
								terminarJuego();
							break;
							
						default:
							break;
					}
						
				else // Si no es su turno sólo se marca como muerto y afecta al resto de jugadores
				{
					vectorEstados[ indiceCliente ].mechOperativo = false;
					vectorEstados[ indiceCliente ].ultimaFase = faseActual;
					vectorEstados[ indiceCliente ].ultimoTurno = Turno;				
					
					jugadoresOperativos--;
					if ( jugadoresOperativos <= 1 )
						terminarJuego();
				}
				
				// Escribo el mensaje en el log
				try
				{
					// Any exception thrown by the log or repaint handlers, including having no
					// subscriber, is discarded so the disconnect is still fully applied.
					EventoTextoLog( ">>> EL JUGADOR " + indiceCliente.ToString() +
						" SE HA DESCONECTADO <<<" + Environment.NewLine );
					EventoPintarMechsMapa( ref vectorEstados );
					EventoEstadoMechModificado( indiceCliente, ref vectorEstados[ indiceCliente ] );
				}
				catch ( Exception )
				{}
			}					
		}
		// ********************************************************************************

		// FUNCIONES ********************************************************************
		public void Empezar()
		{
			EventoTextoLog( "Hexágonos iniciales:" + Environment.NewLine );
			for ( int i = 0; i < numJugadores; i++ )
			{
				if ( vectorEstados[ i ].mechOperativo )
				{
					string numHex = "";
					// Hex labels are column then row, each 1-based and padded to two digits. For
					// example, column 4 and row 11 give "0512". The test is < 9 because the
					// printed value is one higher.
					if ( vectorEstados[ i ].columnaMapa < 9 )
						numHex += "0";
					numHex += Convert.ToString( vectorEstados[ i ].columnaMapa + 1 );
					if ( vectorEstados[ i ].filaMapa < 9 )
						numHex += "0";
					numHex += Convert.ToString( vectorEstados[ i ].filaMapa + 1 );			
					EventoTextoLog( "\t- Jugador " + i.ToString() + ": Hexágono " + numHex + ", Lado " +
						( vectorEstados[ i ].ladoHex + 1 ) + Environment.NewLine );
					if ( vectorEstados[ i ].ultimoTurno != -1 )
					{
						EventoEstadoMechModificado( i, ref vectorEstados[ i ] );
						EventoVidaMechModificada( i, ref vectorEstados[ i ] );						
					}
				}
			}
			EventoPintarMechsMapa( ref vectorEstados );

			vectorNumerosJugador = new int[ numJugadores ];
			vectorIniciativas = new double[ numJugadores ];
			Turno = 0;
			faseIniciativa();		
		}

		// FASES *************************
		public void faseIniciativa()
		{
			faseActual = faseJuego.Iniciativa;
			Turno++;

			// Compruebo si uno de los condicionantes de cambio de viento se cumple para cambiarlo
			if ( configJuego.Viento )
			{
				// The guard avoids a modulo by zero. Turno is incremented first, so with a value
				// of 3 the wind changes on turns 3, 6, 9 and so on.
				if ( configJuego.TurnosCambioViento >= 1)
					if ( ( Turno % configJuego.TurnosCambioViento ) == 0 )
					{
						// Gives a direction in 0..5.
						mapaJuego.DirViento = generador.Next( 1, 7 ) - 1;
						EventoCambioViento( mapaJuego.DirViento ); // Muestro el nuevo viento por la pantalla
					}
			}

			// Determino la iniciativa de cada jugador aleatoriamente
			for ( int i = 0; i < numJugadores; i++ )
			{				
				vectorNumerosJugador[ i ] = i;
				vectorIniciativas[ i ] = generador.NextDouble();
			}
			
			// Ordeno según la iniciativa
			Array.Sort( vectorIniciativas, vectorNumerosJugador);	
			indiceJugador = 0;

			// Genero el vector de jugadores teniendo en cuenta la iniciativa y si está operativo el Mech
			int numMechsOp = 0;
			for ( int i = 0; i < numJugadores; i++ )
				if ( vectorEstados[ i ].mechOperativo )
					numMechsOp++;
			// The list sent to listeners holds only operative players, in initiative order.
			// indiceJugador still walks the full vectorNumerosJugador, and non-operative entries
			// are skipped during the phases.
			int[] vectorIniciativasOp = new int[ numMechsOp ];
			int j = 0;
			for ( int i = 0; i < numJugadores; i++ )
			{
				if ( vectorEstados[ vectorNumerosJugador[ i ] ].mechOperativo )
				{
					vectorIniciativasOp[ j ] = vectorNumerosJugador[ i ];
					j++;
				}
			}

			// Escribo la primera línea del turno
			EventoTextoLog( Environment.NewLine + "Orden Turno " + Turno + ":" + Environment.NewLine );			
			for ( int i = 0; i < numJugadores; i++ )
				if ( vectorEstados[ vectorNumerosJugador[ i ] ].mechOperativo )
					EventoTextoLog( "\t- Jugador " + vectorNumerosJugador[ i ] + Environment.NewLine );			
			EventoNuevoTurno( Turno, vectorIniciativasOp ); // Doy paso al turno del nuevo jugador

			indiceJugador = 0;

			faseMovimientoJugador();
		}

		public void faseMovimientoJugador()
		{
			faseActual = faseJuego.Movimiento;

			// Determino el jugador que le toca jugar			
			if ( indiceJugador == 0 )
				EventoTextoLog( "Fase Movimiento Turno " + Turno + ":" + Environment.NewLine );
			Jugador = vectorNumerosJugador[ indiceJugador ];

			if ( vectorEstados[ Jugador ].mechOperativo ) // Si el Mech está operativo le toca jugar
			{
				// Inicializo los campos correspondientes al turno del jugador
				vectorEstados[ Jugador ].ultimoTurno = Turno;
				vectorEstados[ Jugador ].ultimaFase = faseActual;
				vectorEstados[ Jugador ].calorMovimiento = 0;
				vectorEstados[ Jugador ].tipoMovimiento = tipoMov.Inmovil;
				vectorEstados[ Jugador ].distanciaRecorrida = 0;
				vectorEstados[ Jugador ].puntosMovConsumidos = 0;
				vectorEstados[ Jugador ].puntosPupaDirectosTurno = 0;
	
				actualizarMovimiento( Jugador ); // Actualizo los campos de puntos de movimiento dependiendo del tipo de superficie
				vectorEstados[ Jugador ].caidaTurno = false;

				if ( vectorEstados[ Jugador ].ultimoTurno != -1 )
					EventoEstadoMechModificado( Jugador, ref vectorEstados[ Jugador ] );
				EventoActualizarFormulario( Jugador, ref vectorEstados[ Jugador ] );
			
				EventoTextoLog( "\t- Jugador " + Jugador.ToString() + ":" + Environment.NewLine );
				if ( vectorEstados[ Jugador ].atascado )
				{
					// 2d6 against piloting skill plus the general check modifier. With skill 5 and
					// modifier 1, a 6 or more frees the mech, and it can then move this same turn.
					int objetivo = vectorEstados[ Jugador ].mechWarrior.habilidadPilotaje;
					objetivo += vectorEstados[ Jugador ].modChequeosGeneral;
					int tiradaMov = generador.Next( 1, 7 ) + generador.Next( 1, 7 );
					if ( tiradaMov >= objetivo )
					{
						vectorEstados[ Jugador ].atascado = false;
						EventoTextoLog("\t\t  Mech desatascado." + Environment.NewLine ); 
					}
				}
			
				// Si no está atascado ejecuto la fase de movimiento del Mech, teniendo en cuenta que 
				// los Mechs inconscientes y desconectados no tienen movimiento, ni puntos disponibles de
				// todos modos
				if ( !vectorEstados[ Jugador ].atascado && vectorEstados[ Jugador ].mechWarrior.consciente 
					&& !vectorEstados[ Jugador ].mechDesconectado &&
					( vectorEstados[ Jugador ].andarActual > 0 || vectorEstados[ Jugador ].correrActual > 0 ||
					vectorEstados[ Jugador ].saltarActual > 0 ) ) // Sólo activo el botón de acción si queda algún punto de movimiento							
				{																
					EventoPonerControlMovimiento( Jugador, ref vectorEstados[ Jugador ] ); // Se activa el control de movimiento del Mech en cuestión																				
				}
				else // Si el jugador no se mueve, sólo genera calor si su hexágono tiene fuego
				{
					vectorEstados[ Jugador ].tipoMovimiento = tipoMov.Inmovil;
					if ( mapaJuego.MapaHex[ vectorEstados[ Jugador ].filaMapa, vectorEstados[ Jugador ].columnaMapa ].ConFuego )
						vectorEstados[ Jugador ].calorMovimiento += 5;
					EventoActualizarFormulario( Jugador, ref vectorEstados[ Jugador ] );

					// Escribo el texto pertinente en el log del juego
					string num = "";
					if ( vectorEstados[ Jugador ].columnaMapa < 9 )
						num += "0";
					num += Convert.ToString( vectorEstados[ Jugador ].columnaMapa + 1 );
					if ( vectorEstados[ Jugador ].filaMapa < 9 )
						num += "0";
					num += Convert.ToString( vectorEstados[ Jugador ].filaMapa + 1 );
					EventoTextoLog( "\t\t  Hexágono " + num + ", Lado: " + ( vectorEstados[ Jugador ].ladoHex + 1 ) );
					if ( !vectorEstados[ Jugador ].mechWarrior.consciente )
						EventoTextoLog( ". (Mech Warrior inconsciente)." + Environment.NewLine );
					else if ( vectorEstados[ Jugador ].atascado )
						EventoTextoLog( ". (Mech atascado en pantano)." + Environment.NewLine );
					else
						EventoTextoLog( "." + Environment.NewLine );
					EventoTextoLog( "\t\t  ## Calor generado por el movimiento: " + vectorEstados[ Jugador ].calorMovimiento.ToString() +
						"." + Environment.NewLine );

					if ( indiceJugador < ( numJugadores - 1 ) ) // Transmitir el turno a otros jugadores
					{						
						indiceJugador++;
						faseMovimientoJugador();
					}
					else // Pasar a la fase de reacción del primer jugador
					{
						// After the last mover, the reaction phase starts from the last player in
						// initiative order.
						indiceJugador = numJugadores - 1;
						faseReaccionJugador();
					}
				}					
			}
			else // Si el Mech no está operativo, todo pasa de largo
			{
				// Non-operative mechs are skipped by recursing straight to the next index.
				if ( indiceJugador < ( numJugadores - 1 ) ) // Transmitir el turno a otros jugadores
				{						
					indiceJugador++;
					faseMovimientoJugador();
				}
				else // Pasar a la fase de reacción del primer jugador
				{
					indiceJugador = numJugadores - 1;
					faseReaccionJugador();
				}
			}
		}
		/// <summary>
		/// The move and its type are stored before validation, so a rejected attempt still leaves
		/// them set. A movement type outside the three cases is accepted without checks.
		/// </summary>
		public bool comprobarMovimientoJugador( ref string msgFallo )
		{
			int tempCol, tempFila, dist;
			// Almaceno en la clase DatosMovimiento todos los datos recibidos en la clase DatosAccionMovimiento
			vectorEstados[ Jugador ].MovimientoTurno = new DatosMovimiento( datosAccionMov );

			msgFallo = "";
			int filaOrigen, columnaOrigen, ladoOrigen;
			filaOrigen = vectorEstados[ Jugador ].filaMapa;
			columnaOrigen = vectorEstados[ Jugador ].columnaMapa;
			ladoOrigen = vectorEstados[ Jugador ].ladoHex;
			tempFila = datosAccionMov.filaDestino;
			tempCol = datosAccionMov.columnaDestino;
			// Straight hex distance only rejects destinations that are clearly out of range.
			// puedeLlegar then checks the actual path against the points.
			dist = Mapa.distanciaHexagonos( filaOrigen, columnaOrigen, tempFila, tempCol );
			
			switch ( datosAccionMov.tipoMovimiento )
			{
				case tipoMov.Andar:
					vectorEstados[ Jugador ].tipoMovimiento = tipoMov.Andar;
					if ( vectorEstados[ Jugador ].andarActual < dist ) // La casilla destino está muy lejos
					{
						msgFallo = "Casilla destino demasiado alejada." + Environment.NewLine + "Inténtelo de nuevo.";
						return false;
					}
					else // Intento alcanzar la casilla objetivo
					{												
						if ( !puedeLlegar( tipoMov.Andar, filaOrigen, columnaOrigen, ladoOrigen,							
							tempFila, tempCol, datosAccionMov.ladoDestino, vectorEstados[ Jugador ].enSuelo,
							vectorEstados[ Jugador ].andarActual, ref msgFallo ) )
								return false;
					}
					break;

				case tipoMov.Correr:
					vectorEstados[ Jugador ].tipoMovimiento = tipoMov.Correr;
					// MASC sets running points to twice walking. For example, walking 5 allows
					// running 10.
					if ( datosAccionMov.usarMASC )
						vectorEstados[ Jugador ].correrActual = 2 * vectorEstados[ Jugador ].andarActual;
					if ( vectorEstados[ Jugador ].correrActual < dist ) // La casilla destino está muy lejos
					{
						msgFallo = "Casilla destino demasiado alejada." + Environment.NewLine + "Inténtelo de nuevo.";
						return false;
					}
					else // Intento alcanzar la casilla objetivo
					{										
						if ( !puedeLlegar( tipoMov.Correr, filaOrigen, columnaOrigen, ladoOrigen, tempFila, tempCol,
							datosAccionMov.ladoDestino, vectorEstados[ Jugador ].enSuelo, vectorEstados[ Jugador ].correrActual,
							ref msgFallo ) )
								return false;
					}
					break;

				case tipoMov.Saltar:
					vectorEstados[ Jugador ].tipoMovimiento = tipoMov.Saltar;
					if ( vectorEstados[ Jugador ].saltarActual < dist ) // La casilla destino está muy lejos
					{
						msgFallo = "Casilla destino demasiado alejada." + Environment.NewLine + "Inténtelo de nuevo.";
						return false;
					}
					else // Intento alcanzar la casilla objetivo
					{							
						if ( !puedeLlegar( tipoMov.Saltar, filaOrigen, columnaOrigen, ladoOrigen, tempFila, tempCol,
							datosAccionMov.ladoDestino, vectorEstados[ Jugador ].enSuelo,
							vectorEstados[ Jugador ].saltarActual, ref msgFallo ) )
								return false;
					}
					break;
			}
			return true;
		}

		// ********************************************************************************
	}
}
