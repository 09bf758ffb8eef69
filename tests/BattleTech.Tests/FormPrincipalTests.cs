using System;
using System.Reflection;
using System.Windows.Forms;
using BattleTech;
using Xunit;

namespace BattleTech.Tests
{
	public class FormPrincipalTests
	{
		// La ventana con una partida empezada entre los mechs de ejemplo, como tras el diálogo de juego nuevo
		internal static FormPrincipal nuevaPartida(bool[] automaticos, string[] programas)
		{
			FormPrincipal ventana = new FormPrincipal();
			ventana.Show();
			Mech[] mechs = { new DBReader().read(DBReaderTests.Datos("Lancero.dbm")), new DBReader().read(DBReaderTests.Datos("Centinela.dbm")) };
			Mapa mapa = new MAPReader().read(DBReaderTests.Datos("Mapa8x8.bme"));
			ventana.empezarJuego(mechs, mapa, automaticos, programas);
			return ventana;
		}

		[Fact]
		public void PartidaLocalSeJuegaConElBotonAceptarDeLaVentana()
		{
			FormPrincipal ventana = nuevaPartida(new bool[2], new string[] { "", "" });
			ControlMovimiento control = (ControlMovimiento)ventana.panelControl.Controls[0];

			// Los diálogos de juego nuevo y de conexión, cancelados, dejan el juego en marcha
			foreach (string menu in new[] { "menuJuegoNuevo_Click", "menuConectar_Click" })
			{
				// BeginInvoke runs the close only once the modal dialog's message loop is running.
				// The last entry in OpenForms is then the dialog just opened, so the menu handler
				// returns as if the user cancelled.
				ventana.BeginInvoke((MethodInvoker)delegate { Application.OpenForms[Application.OpenForms.Count - 1].Close(); });
				typeof(FormPrincipal).GetMethod(menu, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ventana, new object[] { null, EventArgs.Empty });
				Assert.Same(control, ventana.panelControl.Controls[0]);
				Assert.True(ventana.buttonAceptar.Enabled);
			}

			// Un destino al que no lleva ningún paso: Juego lo rechaza y el mismo jugador lo intenta de nuevo
			control.comboBoxMov.SelectedItem = "Andar";
			// The target is always a far corner and never the origin, so no step list reaches it.
			control.textBoxDestino.Text = (control.textBoxOrigen.Text == "0101") ? "0808" : "0101";
			ventana.buttonAceptar.PerformClick();
			Assert.Contains("Inténtelo de nuevo", ventana.labelMensaje.Text);
			Assert.Same(control, ventana.panelControl.Controls[0]);
			// Staying put on the origin is a valid action, which lets the loop below advance.
			control.comboBoxMov.SelectedItem = "Inmovil";
			control.textBoxDestino.Text = control.textBoxOrigen.Text;

			// Cada fase con su control y su Aceptar, hasta el segundo turno
			for (int i = 0; i < 20 && !ventana.pestLog.textBoxLog.Text.Contains("Orden Turno 2"); i++)
				ventana.buttonAceptar.PerformClick();
			ventana.Close();

			foreach (string fase in new[] { "Fase Movimiento", "Fase Reacción", "Fase Ataque con Armas", "Fase Final de Turno", "Orden Turno 2" })
				Assert.Contains(fase, ventana.pestLog.textBoxLog.Text);
		}

		// Lo que hace el control al elegir el usuario un tipo de movimiento en su lista
		static void elegirTipo(ControlMovimiento control, string tipo)
		{
			control.comboBoxMov.SelectedItem = tipo;
			// The handler is invoked by hand because setting SelectedItem from code does not raise
			// SelectionChangeCommitted.
			typeof(ControlMovimiento).GetMethod("comboBoxMov_SelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(control, new object[] { control.comboBoxMov, EventArgs.Empty });
		}

		[Fact]
		public void ElControlDeMovimientoConservaLosPasosAlCambiarElTipoDeMovimiento()
		{
			FormPrincipal ventana = nuevaPartida(new bool[2], new string[] { "", "" });
			ControlMovimiento control = (ControlMovimiento)ventana.panelControl.Controls[0];
			ControlPaso[] pasos = control.vectorPasos;
			// El primer paso se cambia varias veces antes de elegir el segundo
			elegirTipo(control, "Andar");
			// Only the last choice, Adelante, should be kept.
			foreach (string paso in new[] { "Adelante", "Izquierda", "Adelante" })
				pasos[0].comboBoxPaso.SelectedItem = paso;
			pasos[1].comboBoxPaso.SelectedItem = "Derecha";

			elegirTipo(control, "Correr");
			Assert.Equal(new[] { "Adelante", "Derecha", "" }, new[] { pasos[0].comboBoxPaso.Text, pasos[1].comboBoxPaso.Text, pasos[2].comboBoxPaso.Text });
			// With the first two steps set, only the next slot is enabled and the ones after it
			// stay off.
			Assert.True(pasos[2].Enabled);
			Assert.False(pasos[3].Enabled);

			// Sin primer paso los siguientes quedan desactivados, también al volver a andar
			pasos[0].comboBoxPaso.SelectedItem = "";
			elegirTipo(control, "Andar");
			ventana.Close();
			// The step controls are still read after Close.
			Assert.False(pasos[1].Enabled);
			Assert.False(pasos[2].Enabled);
		}
	}
}
