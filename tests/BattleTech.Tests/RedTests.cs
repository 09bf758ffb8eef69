using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using BattleTech;
using Xunit;

namespace BattleTech.Tests
{
	public class RedTests
	{
		// Deja correr los BeginInvoke de los hilos de red hasta que se cumple la condición (como mucho 5 s)
		static bool Esperar(Func<bool> condicion)
		{
			Stopwatch reloj = Stopwatch.StartNew();
			// The sleep keeps the poll from spinning. The condition is checked once more after the
			// limit, so the return value reflects the final state.
			while (!condicion() && reloj.ElapsedMilliseconds < 5000)
			{
				Application.DoEvents();
				Thread.Sleep(5);
			}
			return condicion();
		}

		static object Privado(object objeto, string nombre)
		{
			return objeto.GetType().GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objeto);
		}

		// Tras un envío de datos o una configuración que fallan, Aceptar vuelve a conectar, enviar y pedir la configuración
		[Fact]
		public void ElClienteNuevoRepiteLaUnionSiFallanLosDatosOLaConfiguracion()
		{
			FormClienteNuevo dialogo = new FormClienteNuevo();
			int conexiones = 0, envios = 0;
			// The array is indexed by envios - 2, so the second send gets null and the third gets
			// a configuration.
			DatosConfiguracion[] configuraciones = { null, new DatosConfiguracion() };
			bool aceptado = false;
			dialogo.EventoConectarServidor += ip => { conexiones++; return true; };
			// The first send fails and every later one succeeds.
			dialogo.EventoEnviarDatosCliente += (nombre, color, automatico, programa) => ++envios > 1;
			dialogo.EventoRecibirConfiguracionServidor += () => configuraciones[envios - 2];
			dialogo.EventoClienteNuevoAceptado += (exito, servidor, mech) => aceptado = exito;
			((TextBox)Privado(dialogo, "textBoxNombre")).Text = "Piloto";
			((TextBox)Privado(dialogo, "textBoxIP")).Text = "127.0.0.1";
			((TextBox)Privado(dialogo, "textBoxMech")).Text = DBReaderTests.Datos("Lancero.dbm");
			MethodInfo aceptar = typeof(FormClienteNuevo).GetMethod("buttonAceptar_Click", BindingFlags.NonPublic | BindingFlags.Instance);
			// Attempt 1 fails on the send, attempt 2 on the null configuration, and attempt 3 is
			// accepted. That makes 3 connections and 3 sends.
			for (int i = 0; i < 3 && !aceptado; i++)
				aceptar.Invoke(dialogo, new object[] { null, EventArgs.Empty });

			Assert.True(aceptado);
			Assert.Equal(3, conexiones);
			Assert.Equal(3, envios);
		}

		[Fact]
		public void PartidaEnRedEntreTresClientesHastaQueSeVan()
		{
			FormServidorBT servidor = new FormServidorBT();
			FormPrincipal[] clientes = { new FormPrincipal(), new FormPrincipal(), new FormPrincipal() };
			try
			{
				servidor.Show();
				servidor.textBoxJugadores.Text = "4";	// un hueco queda libre
				string[] mechs = { "Lancero.dbm", "Centinela.dbm", "Lancero.dbm" };
				for (int i = 0; i < 3; i++)
				{
					// Con dos clientes ya unidos el servidor quita el viento (sus Opciones aceptadas)
					if (i == 2)
						typeof(FormServidorBT).GetMethod("opcionesAceptadas", BindingFlags.NonPublic | BindingFlags.Instance)
							.Invoke(servidor, new object[] { new DatosConfiguracion { Viento = false } });
					// Los cuatro eventos de FormClienteNuevo, en su orden; el cliente 1 es automático
					clientes[i].Show();
					Assert.True(clientes[i].conectarServidor("127.0.0.1"));
					Assert.True(clientes[i].enviarDatosCliente("Piloto" + i, Color.Red, i == 1, JugadorAutomaticoTests.programa));
					// Each client gets the 4 players typed on the server.
					Assert.Equal(4, clientes[i].recibirConfiguracionServidor().MaxJugadores);
					clientes[i].clienteNuevoAceptado(true, new Servidor("127.0.0.1", 12340), new DBReader().read(DBReaderTests.Datos(mechs[i])));
				}
				// Clients join on network threads, so the test waits until the server table lists
				// all three.
				Assert.True(Esperar(() => servidor.tablaClientes.Rows.Count == 3));
				servidor.textBoxMapa.Text = DBReaderTests.Datos("Mapa8x8.bme");
				servidor.buttonEmpezar.PerformClick();

				// Con el juego en marcha otro cliente queda rechazado (índice -1)
				using (TcpClient cuarto = new TcpClient("127.0.0.1", (int)puertosConexion.General))
				{
					Comunicacion.enviarObjeto(cuarto.GetStream(), new Cliente(-1, "Cuarto", "", 12340, Color.Blue, false, ""));
					// -1 is the refusal code.
					Assert.Equal(-1, Comunicacion.recibirCodigo(cuarto.GetStream()));
				}

				// El cliente humano juega cada fase con su Aceptar y el automático con su programa, hasta los disparos
				for (int fase = 0; fase < 20 && !clientes[0].pestLog.textBoxLog.Text.Contains("Fase Ataque con Armas"); fase++)
				{
					FormPrincipal turno = null;
					// The first client with Aceptar enabled is the one whose phase it is.
					Assert.True(Esperar(() => (turno = Array.Find(clientes, c => c.buttonAceptar.Enabled)) != null));
					Control control = turno.panelControl.Controls[0];
					if (control is ControlMovimiento)
					{
						((ControlMovimiento)control).comboBoxMov.SelectedItem = "Inmovil";
						((ControlMovimiento)control).textBoxDestino.Text = ((ControlMovimiento)control).textBoxOrigen.Text;
					}
					turno.buttonAceptar.PerformClick();
					// The test waits for the control to be replaced or removed, so the next pass
					// does not click the same phase twice.
					Assert.True(Esperar(() => turno.panelControl.Controls.Count == 0 || turno.panelControl.Controls[0] != control));
				}
				Assert.True(Esperar(() => clientes[1].pestLog.textBoxLog.Text.Contains("Fase Ataque con Armas")));
				foreach (FormPrincipal cliente in clientes)
					foreach (string texto in new[] { "Hexágonos iniciales", "Fase Movimiento", "Fase Reacción", "Fase Ataque con Armas" })
						Assert.Contains(texto, cliente.pestLog.textBoxLog.Text);
				Assert.DoesNotContain("Se usa la acción por defecto", clientes[1].pestLog.textBoxLog.Text);
				// Todos juegan con las opciones del juego que empieza el servidor, también los que se unieron antes
				foreach (FormPrincipal cliente in clientes)
					Assert.Equal("Sin viento", ((Label)Privado(cliente, "labelViento")).Text);

				// Un cliente humano que no tiene el turno pierde su mech y se va: el juego sigue con los otros dos
				Juego juego = (Juego)Privado(servidor, "juego");
				// The destroyed player is always human (0 or 2) and never the one whose turn it
				// is.
				int destruido = (juego.Jugador == 2) ? 0 : 2;
				// mechDestruido is private and is invoked on the server's game.
				typeof(Juego).GetMethod("mechDestruido", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(juego, new object[] { destruido });
				clientes[destruido].Close();
				Assert.True(Esperar(() => servidor.tablaClientes.Rows.Count < 3));
				Assert.DoesNotContain("JUEGO TERMINADO", servidor.pestLog.textBoxLog.Text);

				// El otro cliente humano se va a mitad del juego: su mech muere y gana el automático
				clientes[2 - destruido].Close();
				Assert.True(Esperar(() => clientes[1].pestLog.textBoxLog.Text.Contains("JUEGO TERMINADO")));
				Assert.Contains("Jugador 1 (Piloto1): GANADOR", clientes[1].pestLog.textBoxLog.Text);
				Assert.Contains("EL JUGADOR " + (2 - destruido) + " SE HA DESCONECTADO", servidor.pestLog.textBoxLog.Text);
				// Once the game is over, Empezar is enabled again and no clients remain listed.
				Assert.True(Esperar(() => servidor.buttonEmpezar.Enabled && servidor.tablaClientes.Rows.Count == 0));
			}
			finally
			{
				// The windows are closed even when an assertion fails, so later tests do not run
				// alongside them.
				foreach (FormPrincipal cliente in clientes)
					cliente.Close();
				servidor.Close();
			}
		}
	}
}
