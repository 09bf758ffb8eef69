using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using BattleTech;
using Xunit;

// Las ventanas de WinForms (libgdiplus y pango) no aguantan dos hilos a la vez: las pruebas van de una en una
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BattleTech.Tests
{
	/// <summary>
	/// Partida de dos mechs con el Juego del programa, creado con su FormPrincipal; las acciones se lanzan
	/// como las lanza la ventana (EventoPulsacionBotonAceptar) y se anota lo que Juego pide y escribe.
	/// </summary>
	class Partida
	{
		public Juego juego;
		public EstadoMech[] estados;
		public StringBuilder log = new StringBuilder();
		public List<string> fallos = new List<string>();
		public List<int[]> criticos = new List<int[]>();
		public faseJuego? control;
		public int jugador = -1;
		public bool terminado;
		/// <summary>
		/// Juego is built on this form, and Aceptar invokes this same form's private event. Both
		/// must be the same instance.
		/// </summary>
		FormPrincipal fp = new FormPrincipal();

		public Partida(Mech m0, Mech m1, Mapa mapa, DatosConfiguracion config)
		{
			Mech[] mechs = { m0, m1 };
			juego = new Juego(fp, ref mechs, ref mapa, ref config);
			// This is the same array Juego reads, so edits made before Empezar set the starting
			// state.
			estados = juego.vectorEstados;
			juego.EventoTextoLog += t => log.Append(t);
			juego.EventoResultadoAccion += (j, f, ok, msg) => { if (!ok) fallos.Add(msg); };
			juego.EventoJuegoTerminado += () => terminado = true;
			juego.EventoImpactoCritico += (j, loc, slot) => criticos.Add(new[] { j, loc, slot });
			// A null control ends Hasta when Juego asks for nothing more.
			juego.EventoQuitarControl += () => control = null;
			// Each Poner event records which phase is asked of which player. Hasta steers on those
			// two fields.
			juego.EventoPonerControlMovimiento += (int j, ref EstadoMech e) => Pedir(faseJuego.Movimiento, j);
			juego.EventoPonerControlReaccion += (int j, ref EstadoMech e) => Pedir(faseJuego.Reaccion, j);
			juego.EventoPonerControlAtaqueArmas += (int j, int n, ref EstadoMech[] v, ref Mapa m) => Pedir(faseJuego.AtaqueArmas, j);
			juego.EventoPonerControlAtaqueFisico += (int j, int n, ref EstadoMech[] v, bool a, bool b, bool c, bool d, bool e) =>
				Pedir(faseJuego.AtaqueFisico, j);
			juego.EventoPonerControlFinalTurno += (int j, ref EstadoMech e, ref DatosConfiguracion c) => Pedir(faseJuego.FinalTurno, j);
			// The remaining events get empty handlers, since the tests only look at the log,
			// failures, criticals and phases.
			juego.EventoNuevoTurno += (t, v) => { };
			juego.EventoCambioViento += d => { };
			juego.EventoPintarHexagono += (f, c) => { };
			juego.EventoHexagonoModificado += (f, c) => { };
			juego.EventoPintarMechsMapa += (ref EstadoMech[] v) => { };
			juego.EventoActualizarFormulario += (int j, ref EstadoMech e) => { };
			juego.EventoEstadoMechModificado += (int j, ref EstadoMech e) => { };
			juego.EventoVidaMechModificada += (int j, ref EstadoMech e) => { };
			juego.EventoAmputarMiembro += (j, loc) => { };
			juego.EventoMensaje += (j, msg) => { };
		}

		void Pedir(faseJuego fase, int j)
		{
			control = fase;
			jugador = j;
		}

		public void Colocar(int j, int fila, int columna, int lado)
		{
			estados[j].filaMapa = fila;
			estados[j].columnaMapa = columna;
			// The torso faces the same side as the legs.
			estados[j].ladoHex = estados[j].ladoTorso = lado;
		}

		// Lo que hace la ventana al pulsar Aceptar
		public void Aceptar(object datos)
		{
			// The event field is private. Invoking its delegate runs what a click on Aceptar runs.
			FieldInfo evento = typeof(FormPrincipal).GetField("EventoPulsacionBotonAceptar", BindingFlags.Instance | BindingFlags.NonPublic);
			((delegadoBotonAceptar)evento.GetValue(fp))(datos, false);
		}

		// Acepta la acción vacía de cada fase hasta que Juego pide la fase al jugador j
		public void Hasta(faseJuego fase, int j)
		{
			// The loop stops when the game ends, when nothing is asked, or when the wanted phase
			// reaches the wanted player. Any other request gets its empty action.
			while (!terminado && control != null && !(control == fase && jugador == j))
			{
				if (control == faseJuego.Movimiento)
					Aceptar(Andar(estados[jugador].filaMapa, estados[jugador].columnaMapa, estados[jugador].ladoHex, 0));
				else if (control == faseJuego.Reaccion)
					Aceptar(new DatosAccionReaccion());
				else if (control == faseJuego.AtaqueArmas)
					Aceptar(new DatosAccionAtaqueArmas());
				else if (control == faseJuego.AtaqueFisico)
					Aceptar(new DatosAccionAtaqueFisico());
				else
					Aceptar(new DatosAccionFinalTurno());
			}
		}

		/// <summary>
		/// adelante is the number of forward hexes, and 0 means Inmovil. For example, Andar(2, 0,
		/// 0, 5) walks five hexes to row 2, column 0. The destination is given separately, and
		/// Juego checks it against the steps.
		/// </summary>
		public static DatosAccionMovimiento Andar(int fila, int columna, int lado, int adelante)
		{
			DatosAccionMovimiento d = new DatosAccionMovimiento();
			d.tipoMovimiento = adelante > 0 ? tipoMov.Andar : tipoMov.Inmovil;
			d.filaDestino = fila;
			d.columnaDestino = columna;
			d.ladoDestino = lado;
			d.vectorMovimiento = new[] { "Adelante" };
			d.vectorCantidadMovimiento = new[] { adelante };
			return d;
		}

		// El arma 0 (el láser) dispara al mech del jugador j
		public DatosAccionAtaqueArmas Disparo(int j)
		{
			// The target is j's current hex, so build this after Colocar and after any movement.
			DatosAccionAtaqueArmas d = new DatosAccionAtaqueArmas();
			d.jugadorObjetivoPrimario = j;
			d.vectorArmas = new[] { 0 };
			d.vectorDobleCadencia = new bool[1];
			d.vectorMunicion = new[] { new Point(-1, -1) };
			d.vectorObjetivos = new[] { new Point(estados[j].filaMapa, estados[j].columnaMapa) };
			d.vectorTipoObjetivos = new[] { tipoObjetivo.Mech };
			return d;
		}

		public static int Suma(int[] v)
		{
			int s = 0;
			foreach (int x in v)
				s += x;
			return s;
		}
	}

	public class JuegoTests
	{
		static string Datos(string fichero)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", fichero);
		}

		// El Lancero (jugador 0, 50 t, Láser Medio del BI en el equipo 0) contra el Centinela (jugador 1, 35 t)
		static Partida NuevaPartida(bool criticos)
		{
			return new Partida(new DBReader().read(Datos("Lancero.dbm")), new DBReader().read(Datos("Centinela.dbm")),
				new MAPReader().read(Datos("Mapa8x8.bme")), new DatosConfiguracion { ImpactosCriticos = criticos });
		}

		// El jugador 0 en la fila 5 mirando hacia arriba (lado 0) y el 1 justo delante, mirándole (lado 3)
		static Partida Adyacentes(bool criticos)
		{
			Partida p = NuevaPartida(criticos);
			p.Colocar(0, 5, 2, 0);
			p.Colocar(1, 4, 2, 3);
			return p;
		}

		[Fact]
		public void ElMovimientoDemasiadoLargoSeRechazaYElValidoSeAplica()
		{
			Partida p = NuevaPartida(true);
			// The mechs start in opposite corners, so neither stands in the other's way.
			p.Colocar(0, 7, 0, 0);
			p.Colocar(1, 0, 7, 3);
			p.juego.Empezar();
			p.Hasta(faseJuego.Movimiento, 0);

			// From row 7, six hexes forward reach row 1. That is one more than the 5 points
			// allowed, so the move is refused and the mech stays in row 7.
			p.Aceptar(Partida.Andar(1, 0, 0, 6));
			Assert.Equal(new[] { "Casilla destino demasiado alejada." + Environment.NewLine + "Inténtelo de nuevo." }, p.fallos);
			Assert.Equal(7, p.estados[0].filaMapa);

			// Cinco hexágonos despejados: 5 puntos de movimiento
			p.Aceptar(Partida.Andar(2, 0, 0, 5));
			Assert.Single(p.fallos);
			Assert.Equal(2, p.estados[0].filaMapa);
			// The log shows column + 1 and then row + 1, in two digits each, so row 2, column 0 is
			// 0103. Side 0 is logged as Lado 1.
			Assert.Contains("Andar hasta: Hexágono 0103, Lado 1.", p.log.ToString());
		}

		[Fact]
		public void UnDisparoQueImpactaQuitaBlindajeYDespuesEstructura()
		{
			Partida p = Adyacentes(false);
			p.estados[0].mechWarrior.habilidadDisparo = -20;	// impacta con cualquier tirada
			Mech m = p.estados[1].mech;
			// Eleven armour locations at 2 each make 22 in total.
			for (int i = 0; i < 11; i++)
				m.Blindaje[i] = 2;
			// Clone keeps the starting values, because the hit changes m's own array.
			int[] estructura = (int[])m.EstructuraInterna.Clone();
			p.juego.Empezar();
			p.Hasta(faseJuego.AtaqueArmas, 0);
			p.Aceptar(p.Disparo(1));
			p.Hasta(faseJuego.AtaqueFisico, 0);

			// El láser (5 puntos) se lleva los 2 de blindaje y 3 de estructura de la parte impactada
			int loc = 0;
			// With a single hit, the first location whose structure changed is the one hit.
			while (m.EstructuraInterna[loc] == estructura[loc])
				loc++;
			Assert.Equal(0, m.Blindaje[loc]);
			Assert.Equal(estructura[loc] - 3, m.EstructuraInterna[loc]);
			// 22 - 2 = 20, since only the hit location loses its armour.
			Assert.Equal(20, Partida.Suma(m.Blindaje));
			Assert.Equal(Partida.Suma(estructura) - 3, Partida.Suma(m.EstructuraInterna));
		}

		[Fact]
		public void ElMechDestruidoTerminaElJuegoConElGanadorEnElLog()
		{
			Partida p = Adyacentes(false);
			p.estados[0].mechWarrior.habilidadDisparo = -20;
			// With no armour and 1 structure point in each of the 8 locations, the 5-point laser
			// destroys whichever location it hits.
			for (int i = 0; i < 11; i++)
				p.estados[1].mech.Blindaje[i] = 0;
			for (int i = 0; i < 8; i++)
				p.estados[1].mech.EstructuraInterna[i] = 1;
			p.juego.Empezar();
			p.Hasta(faseJuego.AtaqueArmas, 0);
			p.Aceptar(p.Disparo(1));
			// The game ends within this turn, and Hasta stops on terminado.
			p.Hasta(faseJuego.FinalTurno, 0);

			Assert.True(p.terminado);
			Assert.False(p.estados[1].mechOperativo);
			string log = p.log.ToString();
			Assert.Contains(">>> ¡¡ MECH DEL JUGADOR 1 DESTRUIDO!!", log);
			Assert.Contains("JUEGO TERMINADO. RESULTADOS:" + Environment.NewLine + "\t- Jugador 0: GANADOR.", log);
		}

		[Fact]
		public void LaFaseDeCalorSumaMovimientoYArmasYRestaLosRadiadores()
		{
			// El jugador 0 no puede moverse y está en un hexágono en llamas: 5 de movimiento, una sola vez
			Partida p = Adyacentes(false);
			// With walk and run at 0, the mech cannot leave the burning hex.
			p.estados[0].mech.Andar = p.estados[0].mech.Correr = 0;
			// MapaHex is indexed row first, then column, so this is player 0's hex.
			p.juego.mapaJuego.MapaHex[5, 2].ConFuego = true;
			p.estados[0].mech.Radiadores = 2;
			p.juego.Empezar();
			p.Hasta(faseJuego.AtaqueArmas, 0);
			p.Aceptar(p.Disparo(1));
			p.Hasta(faseJuego.FinalTurno, 0);

			// 5 + 3 del láser - 2 radiadores
			Assert.Equal(6, p.estados[0].calorActual);
			Assert.Contains("Calor al final del turno: 6 Puntos de Calor.", p.log.ToString());
		}

		// El jugador 0, en la columna 5 (la fila 4 es de nivel 1 y la 3 de nivel 0), va a andar un hexágono hasta uno
		// de escombros y fallará el chequeo de pilotaje
		static Partida AntesDeAndarAEscombros(int fila, int lado, int filaEscombros)
		{
			Partida p = NuevaPartida(false);
			p.Colocar(0, fila, 5, lado);
			p.Colocar(1, 0, 0, 3);
			p.juego.mapaJuego.MapaHex[filaEscombros, 5].Objeto = tipoObjeto.Escombros;
			p.estados[0].mechWarrior.habilidadPilotaje = 12;
			p.juego.Empezar();
			p.Hasta(faseJuego.Movimiento, 0);
			return p;
		}

		[Fact]
		public void LaCaidaDesdeUnNivelHaceDanoSegunTonelajeYAltura()
		{
			// Baja del hexágono de nivel 1 al de nivel 0
			Partida p = AntesDeAndarAEscombros(4, 0, 3);
			Mech m = p.estados[0].mech;
			// 10 in each of 11 locations makes 110, enough to take the whole 10-point fall.
			for (int i = 0; i < 11; i++)
				m.Blindaje[i] = 10;
			int estructura = Partida.Suma(m.EstructuraInterna);
			p.Aceptar(Partida.Andar(3, 5, 0, 1));

			Assert.Empty(p.fallos);
			Assert.Contains(">>> EL MECH 0 HA CAIDO AL SUELO.", p.log.ToString());
			Assert.True(p.estados[0].enSuelo);
			Assert.Equal(3, p.estados[0].filaMapa);
			// 50 toneladas desde altura 1: 5 x (1 + 1) puntos de daño, todos en el blindaje
			Assert.Equal(110 - 10, Partida.Suma(m.Blindaje));
			Assert.Equal(estructura, Partida.Suma(m.EstructuraInterna));
		}

		[Fact]
		public void LaCaidaAlSubirAUnHexagonoMasAltoEsEnElHexagonoQueSeDeja()
		{
			// Sube del hexágono de nivel 0 al de nivel 1
			Partida p = AntesDeAndarAEscombros(3, 3, 4);
			// The mech moves to row 4 facing side 3, but it ends in row 3, the hex it left.
			p.Aceptar(Partida.Andar(4, 5, 3, 1));

			Assert.Empty(p.fallos);
			Assert.Contains(">>> EL MECH 0 HA CAIDO AL SUELO.", p.log.ToString());
			Assert.True(p.estados[0].enSuelo);
			Assert.Equal(3, p.estados[0].filaMapa);
		}

		// Cada dado saca 4 (2d6 = 8) y, entre varios slots, sale el primero
		class DadosFijos : Random
		{
			/// <summary>
			/// Next(1, 7) gives (1 + 7) / 2 = 4 on every die.
			/// </summary>
			public override int Next(int minimo, int maximo) { return (minimo + maximo) / 2; }
			/// <summary>
			/// This always picks the first of n choices.
			/// </summary>
			public override int Next(int maximo) { return 0; }
		}

		[Fact]
		public void ElImpactoEnLaEstructuraPuedeDarUnCriticoQueDestruyeElComponente()
		{
			// Con 8 el láser impacta de frente en el TI (sin blindaje) y el chequeo de crítico da 1 impacto
			Partida p = Adyacentes(true);
			// generador is private. It is replaced before Empezar so every roll in the game uses
			// the fixed dice.
			typeof(Juego).GetField("generador", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(p.juego, new DadosFijos());
			Mech m = p.estados[1].mech;
			m.Blindaje[(int)partesMech.TI] = 0;
			p.juego.Empezar();
			p.Hasta(faseJuego.AtaqueArmas, 0);
			p.Aceptar(p.Disparo(1));
			p.Hasta(faseJuego.AtaqueFisico, 0);

			Assert.Equal(8 - 5, m.EstructuraInterna[(int)partesMech.TI]);
			// There is one critical: player 1, location TI, slot 0. Slot 0 comes from Next(n)
			// returning 0.
			Assert.Equal(new[] { new[] { 1, (int)partesMech.TI, 0 } }, p.criticos);
			Assert.True(m.Slots[(int)partesMech.TI][0].Impactado);
			Assert.False(m.Equipo[m.Slots[(int)partesMech.TI][0].IndiceEquipo].Operativo);
			Assert.Contains(">>> IMPACTO CRÍTICO en el slot nº 0 de TI: AMCA 4.", p.log.ToString());
		}
	}
}
