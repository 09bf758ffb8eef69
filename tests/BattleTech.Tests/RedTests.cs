using System;
using System.Diagnostics;
using System.Drawing;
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
			while (!condicion() && reloj.ElapsedMilliseconds < 5000)
			{
				Application.DoEvents();
				Thread.Sleep(5);
			}
			return condicion();
		}

		[Fact]
		public void PartidaEnRedEntreDosClientesHastaQueUnoSeVa()
		{
			FormServidorBT servidor = new FormServidorBT();
			FormPrincipal[] clientes = { new FormPrincipal(), new FormPrincipal() };
			try
			{
				servidor.Show();
				servidor.textBoxJugadores.Text = "3";	// un hueco queda libre
				string[] mechs = { "Lancero.dbm", "Centinela.dbm" };
				for (int i = 0; i < 2; i++)
				{
					// Los cuatro eventos de FormClienteNuevo, en su orden; el cliente 1 es automático
					clientes[i].Show();
					Assert.True(clientes[i].conectarServidor("127.0.0.1"));
					Assert.True(clientes[i].enviarDatosCliente("Piloto" + i, Color.Red, i == 1, JugadorAutomaticoTests.programa));
					Assert.Equal(3, clientes[i].recibirConfiguracionServidor().MaxJugadores);
					clientes[i].clienteNuevoAceptado(true, new Servidor("127.0.0.1", 12340), new DBReader().read(DBReaderTests.Datos(mechs[i])));
				}
				Assert.True(Esperar(() => servidor.tablaClientes.Rows.Count == 2));
				servidor.textBoxMapa.Text = DBReaderTests.Datos("Mapa8x8.bme");
				servidor.buttonEmpezar.PerformClick();

				// Con el juego en marcha otro cliente queda rechazado (índice -1)
				using (TcpClient tercero = new TcpClient("127.0.0.1", (int)puertosConexion.General))
				{
					Comunicacion.enviarObjeto(tercero.GetStream(), new Cliente(-1, "Tercero", "", 12340, Color.Blue, false, ""));
					Assert.Equal(-1, Comunicacion.recibirCodigo(tercero.GetStream()));
				}

				// El cliente humano juega cada fase con su Aceptar y el automático con su programa, hasta los disparos
				for (int fase = 0; fase < 20 && !clientes[0].pestLog.textBoxLog.Text.Contains("Fase Ataque con Armas"); fase++)
				{
					FormPrincipal turno = null;
					Assert.True(Esperar(() => (turno = Array.Find(clientes, c => c.buttonAceptar.Enabled)) != null));
					Control control = turno.panelControl.Controls[0];
					if (control is ControlMovimiento)
					{
						((ControlMovimiento)control).comboBoxMov.SelectedItem = "Inmovil";
						((ControlMovimiento)control).textBoxDestino.Text = ((ControlMovimiento)control).textBoxOrigen.Text;
					}
					turno.buttonAceptar.PerformClick();
					Assert.True(Esperar(() => turno.panelControl.Controls.Count == 0 || turno.panelControl.Controls[0] != control));
				}
				Assert.True(Esperar(() => clientes[1].pestLog.textBoxLog.Text.Contains("Fase Ataque con Armas")));
				foreach (FormPrincipal cliente in clientes)
					foreach (string texto in new[] { "Hexágonos iniciales", "Fase Movimiento", "Fase Reacción", "Fase Ataque con Armas" })
						Assert.Contains(texto, cliente.pestLog.textBoxLog.Text);
				Assert.DoesNotContain("Se usa la acción por defecto", clientes[1].pestLog.textBoxLog.Text);

				// El cliente 0 se va a mitad del juego: su mech muere y gana el otro
				clientes[0].Close();
				Assert.True(Esperar(() => clientes[1].pestLog.textBoxLog.Text.Contains("JUEGO TERMINADO")));
				Assert.Contains("Jugador 1 (Piloto1): GANADOR", clientes[1].pestLog.textBoxLog.Text);
				Assert.Contains("EL JUGADOR 0 SE HA DESCONECTADO", servidor.pestLog.textBoxLog.Text);
				Assert.True(Esperar(() => servidor.buttonEmpezar.Enabled && servidor.tablaClientes.Rows.Count == 0));
			}
			finally
			{
				foreach (FormPrincipal cliente in clientes)
					cliente.Close();
				servidor.Close();
			}
		}
	}
}
