/*
 * Main window of the client: a tabbed area with the map, the log and the mech status, and a side
 * panel with the turn, the player, the wind, the control for the current phase and an Aceptar
 * button. A local game is built from the new-game dialog as a Juego whose events call back here to
 * redraw hexes, update mech states and put up each phase's control. Aceptar turns that control
 * into a DatosAccion object and hands it to the game through EventoPulsacionBotonAceptar, or to
 * the server in network mode. For automatic players no control is shown: the game is written to
 * files in a temporary folder, the player's program runs, and its action file is read, with a
 * default action used on any failure. The map is painted on demand from mapaJuego and
 * vectorEstados.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace BattleTech
{
	/// <summary>
	/// Ventana principal del cliente de BattleTech: mapa, control de la fase, log y estado de los mechs
	/// </summary>
	public partial class FormPrincipal : System.Windows.Forms.Form
	{
		/// <summary>
		/// Raised by aceptarAccion in a local game with the action and whether an automatic program
		/// produced it. It is invoked without a null check, so a handler must be attached while a
		/// local game is running.
		/// </summary>
		public event delegadoBotonAceptar EventoPulsacionBotonAceptar;
		/// <summary>
		/// Raised by limpiarJuego only when a local game exists; invoked without a null check.
		/// </summary>
		public event delegadoLimpiarJuego EventoLimpiarJuego;

		#region variables asociadas al apartado visual
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuJuego;
		private System.Windows.Forms.MenuItem menuJuegoNuevo;
		private System.Windows.Forms.MenuItem menuOpciones;
		private System.Windows.Forms.MenuItem menuSalir;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabMapa;
		private System.Windows.Forms.TabPage tabLog;
		private System.Windows.Forms.TabPage tabMechs;
		private System.Windows.Forms.Panel panelMapa;
		private System.Windows.Forms.PictureBox pictureMapa;
		public FormPestLog pestLog;
		private System.Windows.Forms.TextBox textBoxMechs;
		private System.Windows.Forms.Panel panelLateral;
		private System.Windows.Forms.Label labelTurno;
		private System.Windows.Forms.Label labelJugador;
		private System.Windows.Forms.Label labelViento;
		public System.Windows.Forms.Panel panelControl;
		public System.Windows.Forms.Button buttonAceptar;
		public System.Windows.Forms.Label labelMensaje;
		#endregion

		#region variables del juego
		/// <summary>
		/// Used by new games, replaced by the options dialog, and overwritten with the server's
		/// configuration in network mode.
		/// </summary>
		private DatosConfiguracion configJuego = new DatosConfiguracion();
		/// <summary>
		/// Passed to the new-game dialog as its player count, then set from the number of mechs in
		/// each game.
		/// </summary>
		private int numJugadores = 2;
		private FormOpcionesJuego formOpciones = null;
		public Juego juego = null;
		private Mapa mapaJuego = null;
		private EstadoMech[] vectorEstados = null;
		private bool[] jugadorAutomatico;
		private string[] programaJugador;
		private bool[,] miembroAmputado;
		/// <summary>
		/// Phase of the control currently in panelControl; buttonAceptar_Click uses it to choose
		/// the cast and the action type.
		/// </summary>
		private faseJuego faseControl;
		// Vértices y puntos medios de los lados (0 = N, en sentido horario) del hexágono de 59x51
		static private PointF[] vertices = {new PointF(14.75f, 0), new PointF(44.25f, 0), new PointF(59, 25.5f),
			new PointF(44.25f, 51), new PointF(14.75f, 51), new PointF(0, 25.5f)};
		/// <summary>
		/// The midpoints are where roads and rivers end and where the facing lines of a mech point;
		/// indices match ladoHex and ladoTorso.
		/// </summary>
		static private PointF[] lados = {new PointF(29.5f, 0), new PointF(51.6f, 12.75f), new PointF(51.6f, 38.25f),
			new PointF(29.5f, 51), new PointF(7.4f, 38.25f), new PointF(7.4f, 12.75f)};
		private Font fuente = new Font(FontFamily.GenericSansSerif, 7);
		private Font fuenteHex = new Font(FontFamily.GenericSansSerif, 6.5f);
		/// <summary>
		/// Centres the terrain text horizontally inside its rectangle in dibujarHexagono.
		/// </summary>
		private StringFormat centrado = new StringFormat() { Alignment = StringAlignment.Center };
		#endregion

		public FormPrincipal()
		{
			InitializeComponent();
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new FormPrincipal());
		}

		#region Menú
		private void menuJuegoNuevo_Click(object sender, System.EventArgs e)
		{
			// When the dialog is accepted, it calls empezarJuego with the mechs, the map and each
			// player's automatic flag and program.
			FormJuegoNuevo formJuegoNuevo = new FormJuegoNuevo(numJugadores, ref configJuego);
			formJuegoNuevo.EventoJuegoNuevoAceptado += new delegadoJuegoNuevoAceptado(empezarJuego);
			formJuegoNuevo.ShowDialog(this);
		}

		/// <summary>
		/// Deja la ventana sin juego: termina el juego local y cierra la conexión con el servidor
		/// </summary>
		private void limpiarJuego()
		{
			// The connection is closed first so the window leaves network mode, and any local game
			// is then told to end before its reference is dropped.
			cerrarConexion();
			if (juego != null)
			{
				EventoLimpiarJuego();
				juego = null;
			}
		}

		private void menuOpciones_Click(object sender, System.EventArgs e)
		{
			// The options dialog is created and subscribed only once, then reused on later
			// openings.
			if (formOpciones == null)
			{
				formOpciones = new FormOpcionesJuego();
				formOpciones.EventoOpcionesJuegoAceptadas += new delegadoOpcionesJuegoAceptadas(opcionesAceptadas);
			}
			formOpciones.ShowDialog(this);
		}

		private void opcionesAceptadas(DatosConfiguracion config)
		{
			configJuego = config;
		}

		private void menuSalir_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Juego
		/// <summary>
		/// Crea el juego con los mechs y el mapa del formulario de juego nuevo y lo empieza
		/// </summary>
		public void empezarJuego(Mech[] vectorM, Mapa mapa, bool[] jugAutomatico, string[] programa)
		{
			// Any previous game or server connection is ended before the new one starts.
			limpiarJuego();
			jugadorAutomatico = jugAutomatico;
			programaJugador = programa;
			numJugadores = vectorM.Length;
			miembroAmputado = new bool[numJugadores, 8];
			// mostrarMapa runs before the Juego is created, so the map area is sized and the log
			// cleared before the game raises any event.
			mostrarMapa(mapa);

			juego = new Juego(this, ref vectorM, ref mapa, ref configJuego);
			juego.EventoNuevoTurno += new delegadoNuevoTurno(nuevoTurno);
			juego.EventoTextoLog += new delegadoTextoLog(textoLog);
			juego.EventoCambioViento += new delegadoCambioViento(cambioViento);
			juego.EventoPintarHexagono += new delegadoPintarHexagono(pintarHexagono);
			juego.EventoHexagonoModificado += new delegadoHexagonoModificado(pintarHexagono);
			juego.EventoPintarMechsMapa += new delegadoPintarMechsMapa(pintarMechsMapa);
			juego.EventoActualizarFormulario += new delegadoActualizarFormulario(actualizarMech);
			juego.EventoEstadoMechModificado += new delegadoEstadoMechModificado(actualizarMech);
			juego.EventoVidaMechModificada += new delegadoEstadoMechModificado(actualizarMech);
			juego.EventoJuegoTerminado += new delegadoJuegoTerminado(juegoTerminado);
			juego.EventoPonerControlMovimiento += new delegadoPonerControlMovimiento(ponerControlMovimiento);
			juego.EventoPonerControlReaccion += new delegadoPonerControlReaccion(ponerControlReaccion);
			juego.EventoPonerControlAtaqueArmas += new delegadoPonerControlAtaqueArmas(ponerControlAtaqueArmas);
			juego.EventoPonerControlAtaqueFisico += new delegadoPonerControlAtaqueFisico(ponerControlAtaqueFisico);
			juego.EventoPonerControlFinalTurno += new delegadoPonerControlFinalTurno(ponerControlFinalTurno);
			juego.EventoQuitarControl += new delegadoQuitarControl(quitarControl);
			juego.EventoAmputarMiembro += new delegadoAmputarMiembro(amputarMiembro);
			juego.EventoImpactoCritico += new delegadoImpactoCritico(impactoCritico);
			juego.EventoResultadoAccion += new delegadoResultadoAccion(resultadoAccion);
			juego.EventoMensaje += new delegadoMensaje(mensaje);
			// The window shares the game's state array, so redraws read the same states the game
			// changes.
			vectorEstados = juego.vectorEstados;

			// Empezar is called last, so every handler is attached before the game raises its
			// first event.
			juego.Empezar();
		}

		private void mostrarMapa(Mapa mapa)
		{
			mapaJuego = mapa;
			pestLog.textBoxLog.Clear();
			labelTurno.Text = "";
			labelMensaje.Text = "";
			// The width is the x of the last column's corner plus 60, just over one hexagon's 59.
			// The height is 51 per row plus 27; for example, 17 rows give 17 × 51 + 27 = 894.
			pictureMapa.Size = new Size(Mapa.calculaEsquina(0, mapa.Ancho - 1).X + 60, mapa.Alto * 51 + 27);
			// cambioViento reads configJuego.Viento, so configJuego must already hold the game's
			// settings.
			cambioViento(mapa.DirViento);
			pictureMapa.Invalidate();
		}

		private void nuevoTurno(int Turno, int[] iniciativa)
		{
			string orden = "";
			for (int i = 0; i < iniciativa.Length; i++)
				orden += " " + iniciativa[i];
			labelTurno.Text = "Turno " + Turno + " - Orden:" + orden;
		}

		private void textoLog(string texto)
		{
			pestLog.textBoxLog.AppendText(texto);
		}

		private void cambioViento(int direccionNueva)
		{
			if (configJuego.Viento)
				labelViento.Text = "Viento hacia el lado " + (direccionNueva + 1);
			else
				labelViento.Text = "Sin viento";
		}

		private void pintarHexagono(int fila, int columna)
		{
			// A 60 × 52 rectangle from the hexagon's corner covers the 59 × 51 hexagon, so only
			// that cell is repainted.
			pictureMapa.Invalidate(new Rectangle(Mapa.calculaEsquina(fila, columna), new Size(60, 52)));
		}

		private void pintarMechsMapa(ref EstadoMech[] estados)
		{
			vectorEstados = estados;
			pictureMapa.Invalidate();
		}

		private void actualizarMech(int Jugador, ref EstadoMech estado)
		{
			vectorEstados[Jugador] = estado;
			escribirEstadoMechs();
			pictureMapa.Invalidate();
		}

		private void amputarMiembro(int Jugador, int localizacion)
		{
			// Read by escribirEstadoMechs to mark the location as amputated instead of destroyed.
			miembroAmputado[Jugador, localizacion] = true;
			escribirEstadoMechs();
		}

		private void impactoCritico(int Jugador, int localizacion, int slot)
		{
			// Marks the slot so escribirEstadoMechs lists it as a hit.
			vectorEstados[Jugador].mech.Slots[localizacion][slot].Impactado = true;
			escribirEstadoMechs();
		}

		private void juegoTerminado()
		{
			quitarControl();
			labelJugador.Text = "Juego terminado. Resultados en el log.";
		}

		private void resultadoAccion(int Jugador, faseJuego faseActual, bool resultado, string msgFallo)
		{
			// Only failed actions produce a message; successes are not shown.
			if (!resultado)
				mensaje(Jugador, msgFallo);
		}

		private void mensaje(int Jugador, string msg)
		{
			// Messages for automatic players are appended to the log. For other players they
			// replace the text of labelMensaje.
			if (jugadorAutomatico[Jugador])
				textoLog("Jugador " + Jugador + ": " + msg + Environment.NewLine);
			else
				labelMensaje.Text = "Jugador " + Jugador + ": " + msg;
		}
		#endregion

		#region Controles de las fases
		private void ponerControlMovimiento(int Jugador, ref EstadoMech estado)
		{
			ponerControl(Jugador, faseJuego.Movimiento, new ControlMovimiento(estado));
		}

		private void ponerControlReaccion(int Jugador, ref EstadoMech estado)
		{
			ponerControl(Jugador, faseJuego.Reaccion, new ControlReaccion(estado));
		}

		private void ponerControlAtaqueArmas(int Jugador, int numJugadores, ref EstadoMech[] vectorEstados, ref Mapa mapaJuego)
		{
			ponerControl(Jugador, faseJuego.AtaqueArmas, new ControlAtaqueArmas(Jugador, ref vectorEstados, ref mapaJuego));
		}

		private void ponerControlAtaqueFisico(int Jugador, int numJugadores, ref EstadoMech[] vectorEstados, bool punoIzdo, bool punoDcho, bool patadaIzda, bool patadaDcha, bool garrotazo)
		{
			ponerControl(Jugador, faseJuego.AtaqueFisico,
				new ControlAtaqueFisico(Jugador, ref vectorEstados, punoIzdo, punoDcho, patadaIzda, patadaDcha, garrotazo));
		}

		private void ponerControlFinalTurno(int Jugador, ref EstadoMech estado, ref DatosConfiguracion config)
		{
			ControlFinalTurno control = new ControlFinalTurno(estado);
			// Without the radiator option, both radiator check boxes stay disabled.
			if (!config.ApagarRadiadores)
			{
				control.checkBoxApagar.Enabled = false;
				control.checkBoxEncender.Enabled = false;
			}
			ponerControl(Jugador, faseJuego.FinalTurno, control);
		}

		private void ponerControl(int Jugador, faseJuego fase, Control control)
		{
			// Only one phase control exists at a time: the previous one is disposed before the new
			// phase is recorded.
			quitarControl();
			faseControl = fase;
			labelJugador.Text = "Jugador " + Jugador + " (" + vectorEstados[Jugador].mech.Nombre + ") - " + fase;
			labelJugador.ForeColor = vectorEstados[Jugador].mech.ColorMech;
			if (jugadorAutomatico[Jugador])
			{
				// El programa juega cuando Juego ha terminado de poner la fase
				control.Dispose();
				// Posted with BeginInvoke, so jugarAutomatico runs only after the current call
				// returns.
				BeginInvoke(new delegadoJugarAutomatico(jugarAutomatico), new object[] {Jugador, fase});
				return;
			}
			// For human players the control waits in the panel until Aceptar is pressed.
			panelControl.Controls.Add(control);
			buttonAceptar.Enabled = true;
			maquetar(control);
		}

		// Mono calcula las barras de desplazamiento de los paneles del control sólo al maquetarlos de nuevo
		private void maquetar(Control control)
		{
			// Children are laid out before their parent, depth first, so each panel sees its
			// contents' final layout.
			foreach (Control hijo in control.Controls)
				maquetar(hijo);
			control.PerformLayout();
		}

		private void quitarControl()
		{
			// Disposing a control removes it from its parent's collection, so the loop ends once
			// the panel is empty.
			while (panelControl.Controls.Count > 0)
				panelControl.Controls[0].Dispose();
			buttonAceptar.Enabled = false;
		}

		private void buttonAceptar_Click(object sender, System.EventArgs e)
		{
			object datos = null;
			// The control that ponerControl added; the button is enabled only while one exists.
			Control control = panelControl.Controls[0];
			labelMensaje.Text = "";
			try
			{
				switch (faseControl)
				{
					case faseJuego.Movimiento:
						datos = new DatosAccionMovimiento((ControlMovimiento)control);
						break;
					case faseJuego.Reaccion:
						datos = new DatosAccionReaccion((ControlReaccion)control);
						break;
					case faseJuego.AtaqueArmas:
						datos = new DatosAccionAtaqueArmas((ControlAtaqueArmas)control);
						break;
					case faseJuego.AtaqueFisico:
						datos = new DatosAccionAtaqueFisico((ControlAtaqueFisico)control);
						break;
					case faseJuego.FinalTurno:
						datos = new DatosAccionFinalTurno((ControlFinalTurno)control);
						break;
				}
			}
			catch (Exception)
			{
				// Any exception while building the action counts as invalid input. The control
				// stays in place so the player can correct it and press Aceptar again.
				labelMensaje.Text = "Los datos de la acción no están completos o no son válidos." + Environment.NewLine + "Inténtelo de nuevo.";
				return;
			}
			aceptarAccion(datos, false);
		}

		/// <summary>
		/// Entrega la acción del jugador al juego, o al servidor en un juego en red
		/// </summary>
		private void aceptarAccion(object datos, bool automatico)
		{
			// Network mode is decided only by nsServidor being non-null.
			if (nsServidor != null)
				enviarAccion(datos);
			else
				EventoPulsacionBotonAceptar(datos, automatico);
		}
		#endregion

		#region Jugadores automáticos
		private delegate void delegadoJugarAutomatico(int Jugador, faseJuego fase);

		/// <summary>
		/// Escribe la partida para el programa del jugador automático, lo ejecuta y entrega su acción al juego
		/// </summary>
		private void jugarAutomatico(int Jugador, faseJuego fase)
		{
			// The default is created first so that the phase-specific fromFile call has an object
			// to fill.
			object datos = accionPorDefecto(fase);
			try
			{
				// Un fichero que no se puede escribir deja al jugador con la acción por defecto
				string carpeta = Path.Combine(Path.GetTempPath(), "BattleTech");
				Directory.CreateDirectory(carpeta);
				// File names carry the player number, so each automatic player has its own files.
				// For player 2 these are mapaJ2.sbt, configJ2.sbt, defmechJ2-0.sbt and so on, and
				// mechsJ2.sbt.
				mapaJuego.toFile(Path.Combine(carpeta, "mapaJ" + Jugador + ".sbt"));
				configJuego.toFile(Path.Combine(carpeta, "configJ" + Jugador + ".sbt"), mapaJuego.DirViento);
				for (int i = 0; i < vectorEstados.Length; i++)
					vectorEstados[i].mech.toFile(Path.Combine(carpeta, "defmechJ" + Jugador + "-" + i + ".sbt"));
				string ficheroMechs = Path.Combine(carpeta, "mechsJ" + Jugador + ".sbt");
				File.Delete(ficheroMechs);
				// ASCII text: a "mechsSBT" header, the number of mechs, then one block per mech.
				// Only the acting player's mech is written in full; every other mech is written in
				// reduced form.
				using (StreamWriter sw = new StreamWriter(ficheroMechs, false, Encoding.ASCII))
				{
					sw.WriteLine("mechsSBT");
					sw.WriteLine(vectorEstados.Length);
					for (int i = 0; i < vectorEstados.Length; i++)
						if (i == Jugador)
							vectorEstados[i].toFile(sw, i);
						else
							vectorEstados[i].toFileReducido(sw, i);
				}
				string ficheroAccion = Path.Combine(carpeta, "accionJ" + Jugador + ".sbt");
				// The old action file is removed, so an action left from an earlier call can never
				// be read as the program's answer.
				File.Delete(ficheroAccion);

				Process programa = new Process();
				programa.StartInfo.UseShellExecute = false;
				programa.StartInfo.WorkingDirectory = carpeta;
				programa.StartInfo.FileName = programaJugador[Jugador];
				// The arguments are the player number and the phase name, for example "1
				// Movimiento".
				programa.StartInfo.Arguments = Jugador + " " + fase;
				// On Unix a .exe is run through mono, with its path quoted and placed in front of
				// the usual arguments.
				if (Environment.OSVersion.Platform == PlatformID.Unix && programaJugador[Jugador].EndsWith(".exe"))
				{
					programa.StartInfo.FileName = "mono";
					programa.StartInfo.Arguments = "\"" + programaJugador[Jugador] + "\" " + programa.StartInfo.Arguments;
				}
				programa.Start();
				// The limit is given in seconds and converted to milliseconds, for example 30
				// becomes 30000; -1 waits without a limit.
				if (!programa.WaitForExit(configJuego.limitarTiempoJugadoresAutomaticos ? configJuego.tiempoJugadoresAutomaticos * 1000 : -1))
				{
					programa.Kill();
					// Timing out is handled like any other failure: it is logged and the default
					// action is used.
					throw new MiException("El programa ha superado el tiempo límite.");
				}

				// The attack and end-of-turn readers also receive the map, the states, the player
				// and the radiator option they need to read the file.
				switch (fase)
				{
					case faseJuego.Movimiento:
						((DatosAccionMovimiento)datos).fromFile(ficheroAccion);
						break;
					case faseJuego.Reaccion:
						((DatosAccionReaccion)datos).fromFile(ficheroAccion);
						break;
					case faseJuego.AtaqueArmas:
						((DatosAccionAtaqueArmas)datos).fromFile(ficheroAccion, mapaJuego, vectorEstados, Jugador);
						break;
					case faseJuego.AtaqueFisico:
						((DatosAccionAtaqueFisico)datos).fromFile(ficheroAccion, mapaJuego, vectorEstados, Jugador);
						break;
					case faseJuego.FinalTurno:
						((DatosAccionFinalTurno)datos).fromFile(ficheroAccion, vectorEstados, Jugador, configJuego.ApagarRadiadores);
						break;
				}
			}
			catch (Exception e)
			{
				textoLog("\t  Jugador automático " + Jugador + ": " + e.Message + Environment.NewLine +
					"\t  Se usa la acción por defecto." + Environment.NewLine);
				// A fresh default replaces any object that fromFile may have filled only in part
				// before failing.
				datos = accionPorDefecto(fase);
			}
			// An action is always delivered, even after a failure.
			aceptarAccion(datos, true);
		}

		/// <summary>
		/// Every phase other than the four named ones, FinalTurno included, gets an end-of-turn
		/// action.
		/// </summary>
		private object accionPorDefecto(faseJuego fase)
		{
			switch (fase)
			{
				case faseJuego.Movimiento:
					return new DatosAccionMovimiento();
				case faseJuego.Reaccion:
					return new DatosAccionReaccion();
				case faseJuego.AtaqueArmas:
					return new DatosAccionAtaqueArmas();
				case faseJuego.AtaqueFisico:
					return new DatosAccionAtaqueFisico();
				default:
					return new DatosAccionFinalTurno();
			}
		}
		#endregion

		#region Estado de los mechs
		private void escribirEstadoMechs()
		{
			// The whole text is rebuilt from vectorEstados on every change.
			StringBuilder texto = new StringBuilder();
			for (int j = 0; j < vectorEstados.Length; j++)
			{
				EstadoMech estado = vectorEstados[j];
				Mech mech = estado.mech;
				texto.Append("Jugador " + j + ": " + mech.Nombre + " " + mech.Modelo + " (" + mech.Tons + " t)");
				if (!estado.mechOperativo) texto.Append(" - DESTRUIDO");
				if (estado.enSuelo) texto.Append(" - en el suelo");
				if (estado.mechDesconectado) texto.Append(" - desconectado");
				if (estado.mechArdiendo) texto.Append(" - ardiendo");
				texto.Append(Environment.NewLine + "  Calor: " + estado.calorActual + "   Andar/Correr/Saltar: " + estado.andarActual + "/" +
					estado.correrActual + "/" + estado.saltarActual + "   Radiadores: " + mech.Radiadores + " (apagados " +
					estado.radiadoresApagados + ")" + Environment.NewLine);
				texto.Append("  MechWarrior: " + estado.mechWarrior.heridas + " heridas, " +
					(estado.mechWarrior.consciente ? "consciente" : "inconsciente") + Environment.NewLine);
				for (int p = 0; p < mech.Blindaje.Length; p++)
				{
					texto.Append("  " + (partesMech)p + ": blindaje " + mech.Blindaje[p]);
					// Locations past the end of EstructuraInterna show armour only, and amputation
					// is checked only for locations within it.
					if (p < mech.EstructuraInterna.Length)
						texto.Append(", estructura " + mech.EstructuraInterna[p]);
					if (p < mech.EstructuraInterna.Length && miembroAmputado[j, p])
						texto.Append(" - AMPUTADO");
					else if (!estado.parteMechOperativa[p])
						texto.Append(" - DESTRUIDA");
					// The condition on p keeps locations without a slot array from being read.
					for (int k = 0; p < mech.Slots.Length && k < mech.Slots[p].Length; k++)
						if (mech.Slots[p][k].Impactado)
							texto.Append(" - Impacto: " + mech.Slots[p][k].Nombre);
					texto.Append(Environment.NewLine);
				}
				texto.Append(Environment.NewLine);
			}
			textBoxMechs.Text = texto.ToString();
		}
		#endregion

		#region Dibujo del mapa
		private void pictureMapa_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Nothing is drawn before a map exists. Hexagons are drawn before mechs so that mechs
			// appear on top.
			if (mapaJuego == null) return;
			for (int fila = 0; fila < mapaJuego.Alto; fila++)
				for (int columna = 0; columna < mapaJuego.Ancho; columna++)
					dibujarHexagono(e.Graphics, fila, columna);
			if (vectorEstados != null)
				for (int j = 0; j < vectorEstados.Length; j++)
					dibujarMech(e.Graphics, vectorEstados[j], j);
		}

		private void dibujarHexagono(Graphics g, int fila, int columna)
		{
			Hexagono hex = mapaJuego.MapaHex[fila, columna];
			Point esquina = Mapa.calculaEsquina(fila, columna);
			PointF centro = new PointF(esquina.X + 29.5f, esquina.Y + 25.5f);
			PointF[] puntos = new PointF[6];
			for (int i = 0; i < 6; i++)
				puntos[i] = new PointF(esquina.X + vertices[i].X, esquina.Y + vertices[i].Y);

			// Later checks win, so the fill colour follows this order: fire, then smoke, then
			// woods, then terrain, then the default PaleGreen.
			Color color = Color.PaleGreen;
			if (hex.TerrenoFinal == tipoTerreno.Pavimento) color = Color.Gainsboro;
			else if (hex.TerrenoFinal == tipoTerreno.Agua) color = Color.LightSkyBlue;
			else if (hex.TerrenoFinal == tipoTerreno.Pantano) color = Color.DarkKhaki;
			if (hex.Objeto == tipoObjeto.BosqueLigero) color = Color.MediumSeaGreen;
			else if (hex.Objeto == tipoObjeto.BosqueDenso) color = Color.ForestGreen;
			if (hex.ConFuego) color = Color.OrangeRed;
			else if (hex.ConHumo) color = Color.DarkGray;
			using (SolidBrush brocha = new SolidBrush(color))
				g.FillPolygon(brocha, puntos);

			for (int i = 0; i < 6; i++)
			{
				PointF lado = new PointF(esquina.X + lados[i].X, esquina.Y + lados[i].Y);
				// Each marked side gets a line from the centre to that side's midpoint; rivers are
				// drawn over roads.
				if (hex.Carretera[i])
					using (Pen lapiz = new Pen(Color.SaddleBrown, 4)) g.DrawLine(lapiz, centro, lado);
				if (hex.Rio[i])
					using (Pen lapiz = new Pen(Color.Blue, 3)) g.DrawLine(lapiz, centro, lado);
			}
			g.DrawPolygon(Pens.Black, puntos);

			string texto = "";
			if (hex.Objeto == tipoObjeto.Escombros || hex.edificioDerrumbado) texto = "Escombros";
			else if (hex.Objeto == tipoObjeto.BosqueLigero) texto = "B. ligero";
			else if (hex.Objeto == tipoObjeto.BosqueDenso) texto = "B. denso";
			else if (hex.Objeto == tipoObjeto.Bunker) texto = "Bunker " + hex.FCEdificio;
			else if (hex.Objeto != tipoObjeto.Nada) texto = "Edificio " + hex.FCEdificio;
			if (hex.ConFuego) texto += " Fuego";
			else if (hex.ConHumo) texto += " Humo";
			if (hex.NumGarrotes > 0) texto += " G:" + hex.NumGarrotes;
			// Prints the 1-based column and row as two digits each: column index 4 and row index
			// 11 give "0512". Values of 100 or more give three digits.
			g.DrawString(((columna < 9) ? "0" : "") + (columna + 1) + ((fila < 9) ? "0" : "") + (fila + 1),
				fuente, Brushes.Black, esquina.X + 17, esquina.Y + 2);
			if (hex.Nivel != 0)
				g.DrawString("Nivel " + hex.Nivel, fuente, Brushes.Black, esquina.X + 14, esquina.Y + 12);
			g.DrawString(texto, fuenteHex, Brushes.Black, new RectangleF(esquina.X + 1, esquina.Y + 21, 57, 30), centrado);
		}

		private void dibujarMech(Graphics g, EstadoMech estado, int Jugador)
		{
			// A negative row means the mech is not on the map, so it is not drawn.
			if (estado.filaMapa < 0) return;
			Point esquina = Mapa.calculaEsquina(estado.filaMapa, estado.columnaMapa);
			PointF centro = new PointF(esquina.X + 29.5f, esquina.Y + 25.5f);
			RectangleF disco = new RectangleF(centro.X - 10, centro.Y - 10, 20, 20);
			using (Pen lapiz = new Pen(estado.mech.ColorMech, 4))
			{
				// A mech on the ground is an outlined ring, and a standing mech a filled disc. The
				// coloured line points to the side it faces, and the shorter black line points to
				// its torso's side.
				if (estado.enSuelo)
					g.DrawEllipse(lapiz, disco);
				else
					using (SolidBrush brocha = new SolidBrush(estado.mech.ColorMech)) g.FillEllipse(brocha, disco);
				g.DrawLine(lapiz, centro, new PointF(esquina.X + lados[estado.ladoHex].X, esquina.Y + lados[estado.ladoHex].Y));
			}
			using (Pen lapiz = new Pen(Color.Black, 2))
			{
				g.DrawLine(lapiz, centro, new PointF((centro.X + esquina.X + lados[estado.ladoTorso].X) / 2,
					(centro.Y + esquina.Y + lados[estado.ladoTorso].Y) / 2));
				// A destroyed mech is crossed out.
				if (!estado.mechOperativo)
				{
					g.DrawLine(lapiz, disco.Left, disco.Top, disco.Right, disco.Bottom);
					g.DrawLine(lapiz, disco.Left, disco.Bottom, disco.Right, disco.Top);
				}
			}
			g.DrawString(Jugador.ToString(), fuente, Brushes.White, centro.X - 3, centro.Y - 5);
		}
		#endregion

		#region Código generado por el Diseñador de Windows Forms
		private void InitializeComponent()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuJuego = new System.Windows.Forms.MenuItem();
			this.menuJuegoNuevo = new System.Windows.Forms.MenuItem();
			this.menuConectar = new System.Windows.Forms.MenuItem();
			this.menuOpciones = new System.Windows.Forms.MenuItem();
			this.menuSalir = new System.Windows.Forms.MenuItem();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabMapa = new System.Windows.Forms.TabPage();
			this.tabLog = new System.Windows.Forms.TabPage();
			this.tabMechs = new System.Windows.Forms.TabPage();
			this.panelMapa = new System.Windows.Forms.Panel();
			this.pictureMapa = new System.Windows.Forms.PictureBox();
			this.pestLog = new FormPestLog();
			this.textBoxMechs = new System.Windows.Forms.TextBox();
			this.panelLateral = new System.Windows.Forms.Panel();
			this.labelTurno = new System.Windows.Forms.Label();
			this.labelJugador = new System.Windows.Forms.Label();
			this.labelViento = new System.Windows.Forms.Label();
			this.panelControl = new System.Windows.Forms.Panel();
			this.buttonAceptar = new System.Windows.Forms.Button();
			this.labelMensaje = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.menuJuego);
			this.menuJuego.Text = "&Juego";
			this.menuJuego.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.menuJuegoNuevo, this.menuConectar, this.menuOpciones, this.menuSalir});
			this.menuJuegoNuevo.Text = "&Nuevo juego...";
			this.menuJuegoNuevo.Click += new System.EventHandler(this.menuJuegoNuevo_Click);
			this.menuConectar.Text = "&Conectar a un servidor...";
			this.menuConectar.Click += new System.EventHandler(this.menuConectar_Click);
			this.menuOpciones.Text = "&Opciones...";
			this.menuOpciones.Click += new System.EventHandler(this.menuOpciones_Click);
			this.menuSalir.Text = "&Salir";
			this.menuSalir.Click += new System.EventHandler(this.menuSalir_Click);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabMapa);
			this.tabControl.Controls.Add(this.tabLog);
			this.tabControl.Controls.Add(this.tabMechs);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabMapa.Text = "Mapa";
			this.tabMapa.Controls.Add(this.panelMapa);
			this.tabLog.Text = "Log";
			this.tabLog.Controls.Add(this.pestLog);
			this.tabMechs.Text = "Mechs";
			this.tabMechs.Controls.Add(this.textBoxMechs);
			// 
			// panelMapa
			// 
			this.panelMapa.AutoScroll = true;
			this.panelMapa.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMapa.Controls.Add(this.pictureMapa);
			this.pictureMapa.Location = new System.Drawing.Point(0, 0);
			this.pictureMapa.Size = new System.Drawing.Size(0, 0);
			this.pictureMapa.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureMapa_Paint);
			// 
			// pestLog
			// 
			this.pestLog.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// textBoxMechs
			// 
			this.textBoxMechs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxMechs.Multiline = true;
			this.textBoxMechs.ReadOnly = true;
			this.textBoxMechs.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxMechs.WordWrap = false;
			// 
			// panelLateral
			// 
			this.panelLateral.Controls.Add(this.labelTurno);
			this.panelLateral.Controls.Add(this.labelJugador);
			this.panelLateral.Controls.Add(this.labelViento);
			this.panelLateral.Controls.Add(this.panelControl);
			this.panelLateral.Controls.Add(this.buttonAceptar);
			this.panelLateral.Controls.Add(this.labelMensaje);
			this.panelLateral.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelLateral.Size = new System.Drawing.Size(250, 700);
			this.labelTurno.Location = new System.Drawing.Point(6, 4);
			this.labelTurno.Size = new System.Drawing.Size(240, 30);
			this.labelJugador.Location = new System.Drawing.Point(6, 34);
			this.labelJugador.Size = new System.Drawing.Size(240, 30);
			this.labelViento.Location = new System.Drawing.Point(6, 64);
			this.labelViento.Size = new System.Drawing.Size(240, 18);
			this.panelControl.Location = new System.Drawing.Point(6, 84);
			this.panelControl.Size = new System.Drawing.Size(235, 365);
			this.buttonAceptar.Enabled = false;
			this.buttonAceptar.Location = new System.Drawing.Point(84, 454);
			this.buttonAceptar.Size = new System.Drawing.Size(80, 24);
			this.buttonAceptar.Text = "Aceptar";
			this.buttonAceptar.Click += new System.EventHandler(this.buttonAceptar_Click);
			this.labelMensaje.ForeColor = System.Drawing.Color.DarkRed;
			this.labelMensaje.Location = new System.Drawing.Point(6, 484);
			this.labelMensaje.Size = new System.Drawing.Size(240, 200);
			// 
			// FormPrincipal
			// 
			this.ClientSize = new System.Drawing.Size(1000, 700);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.panelLateral);
			this.Menu = this.mainMenu;
			this.Name = "FormPrincipal";
			this.Text = "BattleTech";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
