/*
 * Tests for automatic players, which play their phases by running an external program. `jugar`
 * builds a window where both players are automatic, moves the mechs to opposite corners, then
 * pumps the WinForms message loop until the log shows the wanted text or "JUEGO TERMINADO", or 60
 * seconds pass. It closes the window and returns the log text. Other tests check the file written
 * for a player program, an unwritable mech file and a rejected jump.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BattleTech;
using Xunit;

namespace BattleTech.Tests
{
	public class JugadorAutomaticoTests
	{
		/// <summary>
		/// Goes up five folders from the test output to the built stub program, so tests using it
		/// need that project built first.
		/// </summary>
		internal static string programa = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
			"..", "..", "..", "..", "..", "stubs", "JugadorAutomatico", "bin", "Debug", "net48", "JugadorAutomatico.exe"));

		static string jugar(string programaJugador1, string hasta)
		{
			FormPrincipal ventana = FormPrincipalTests.nuevaPartida(new bool[] { true, true }, new string[] { programa, programaJugador1 });
			// El primer programa aún no ha jugado: los mechs empiezan en esquinas opuestas
			EstadoMech[] estados = ventana.juego.vectorEstados;
			estados[0].filaMapa = estados[0].columnaMapa = 0;
			estados[1].filaMapa = estados[1].columnaMapa = 7;
			// When time runs out the log is still returned, and the callers' assertions fail
			// instead of the loop hanging.
			DateTime limite = DateTime.Now.AddSeconds(60);
			while (!ventana.pestLog.textBoxLog.Text.Contains(hasta) && !ventana.pestLog.textBoxLog.Text.Contains("JUEGO TERMINADO") &&
				DateTime.Now < limite)
				Application.DoEvents();
			ventana.Close();
			return ventana.pestLog.textBoxLog.Text;
		}

		[Fact]
		public void DosJugadoresAutomaticosJueganSusFasesConElProgramaDelJugador()
		{
			// The wait also stops when the game ends, which is why the next assertion accepts
			// either text.
			string log = jugar(programa, "Orden Turno 3");

			Assert.True(log.Contains("Orden Turno 3") || log.Contains("JUEGO TERMINADO"));
			Assert.Contains("Jugador 0:" + Environment.NewLine + "\t\t  Andar hasta", log);
		}

		[Fact]
		public void UnProgramaQueNoDaAccionRecibeLaAccionPorDefectoYElJuegoSigue()
		{
			// Player 1 gets a program path that is never created, so its phases must fall back to
			// the default action.
			string log = jugar(Path.Combine(Path.GetTempPath(), "no-existe.exe"), "Fase Ataque con Armas Turno 1");

			Assert.Contains("Jugador automático 1", log);
			Assert.Contains("Se usa la acción por defecto", log);
			Assert.Contains("Fase Ataque con Armas Turno 1", log);
		}

		[Fact]
		public void ElFicheroDelJugadorCuentaSoloLaMunicionAExpulsarQueEscribe()
		{
			Mech lancero = new DBReader().read(DBReaderTests.Datos("Lancero.dbm"));
			EstadoMech estado = new EstadoMech(2, ref lancero, 0, 0, 0);
			// La munición del CA/5 (TD, slot 4) se expulsa; la del AMLA también, pero un crítico la ha destruido
			estado.listaMunicionExpulsar.Add(lancero.Equipo[5]);
			estado.listaMunicionExpulsar.Add(lancero.Equipo[3]);
			// Marked inoperative after being queued, so the written file must leave it out: only
			// the count 1, location TD and slot 4 remain.
			lancero.Equipo[3].Operativo = false;
			string fichero = Path.GetTempFileName();
			using (StreamWriter sw = new StreamWriter(fichero))
				estado.toFile(sw, 0);
			string[] lineas = File.ReadAllLines(fichero);
			File.Delete(fichero);

			Assert.Equal(new[] { "1", ((int)partesMech.TD).ToString(), "4" }, lineas.Skip(lineas.Length - 3));
		}

		[Fact]
		public void UnMechQueNoSePuedeEscribirDaErrorAQuienLoEscribe()
		{
			Mech lancero = new DBReader().read(DBReaderTests.Datos("Lancero.dbm"));
			Assert.ThrowsAny<IOException>(() => lancero.toFile(Path.Combine(Path.GetTempPath(), "no-existe", "defmechJ0-0.sbt")));
		}

		[Fact]
		public void UnSaltoRechazadoDeUnJugadorAutomaticoNoMueveElMech()
		{
			FormPrincipal ventana = FormPrincipalTests.nuevaPartida(new bool[2], new string[] { "", "" });
			EstadoMech estado = ventana.juego.vectorEstados[ventana.juego.Jugador];
			int fila = estado.filaMapa, columna = estado.columnaMapa;
			DatosAccionMovimiento salto = new DatosAccionMovimiento();
			// Destination is four rows away, wrapped into the 8-row map by the modulo.
			salto.tipoMovimiento = tipoMov.Saltar;  // sin retroreactores
			salto.filaDestino = (fila + 4) % 8;
			salto.columnaDestino = columna;

			typeof(FormPrincipal).GetMethod("aceptarAccion", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ventana, new object[] { salto, true });
			ventana.Close();

			Assert.Equal(fila, estado.filaMapa);
			Assert.Equal(columna, estado.columnaMapa);
		}
	}
}
