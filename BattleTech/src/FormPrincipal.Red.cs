/*
 * Network client side of the main window. Joining runs through four events of FormClienteNuevo, in
 * order: conectarServidor opens a TCP connection to the general port, enviarDatosCliente sends the
 * Cliente object and reads back a player index, recibirConfiguracionServidor reads the game
 * configuration, and clienteNuevoAceptado sends the mech and starts a background reader. The
 * reader takes a message code and then that message's fields in a fixed order, and posts each
 * handler to the window thread with BeginInvoke, so window state is changed only on that thread.
 * While nsServidor is non-null, the player's actions go to the server through enviarAccion instead
 * of to the local game. Failures close the connection through cerrarConexion or conexionPerdida.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace BattleTech
{
	/// <summary>
	/// Lado de red del cliente: conexión a un servidor (FormClienteNuevo) y el juego que el servidor envía
	/// </summary>
	public partial class FormPrincipal
	{
		private System.Windows.Forms.MenuItem menuConectar;
		/// <summary>
		/// Null whenever there is no server connection; cerrarConexion resets both fields together.
		/// </summary>
		private TcpClient tcpServidor = null;
		/// <summary>
		/// A non-null value is what puts the window in network mode: aceptarAccion checks it to
		/// decide where an action goes.
		/// </summary>
		private NetworkStream nsServidor = null;
		// Los datos con que este cliente se ha unido al servidor, con su índice de jugador
		private Cliente clienteRed;

		private void menuConectar_Click(object sender, System.EventArgs e)
		{
			FormClienteNuevo formClienteNuevo = new FormClienteNuevo();
			// Handlers are attached before the modal dialog opens, because the dialog calls them
			// during the join sequence.
			formClienteNuevo.EventoConectarServidor += new delegadoConectarServidor(conectarServidor);
			formClienteNuevo.EventoEnviarDatosCliente += new delegadoEnviarDatosCliente(enviarDatosCliente);
			formClienteNuevo.EventoRecibirConfiguracionServidor += new delegadoRecibirConfiguracionServidor(recibirConfiguracionServidor);
			formClienteNuevo.EventoClienteNuevoAceptado += new delegadoClienteNuevoAceptado(clienteNuevoAceptado);
			formClienteNuevo.ShowDialog(this);
		}

		protected override void OnClosed(EventArgs e)
		{
			// Closing the socket makes the reader thread's blocking read fail, so the thread ends
			// once the window closes.
			cerrarConexion();
			base.OnClosed(e);
		}

		#region Unión al servidor (eventos de FormClienteNuevo)
		public bool conectarServidor(string ipServidor)
		{
			try
			{
				// The constructor connects right away and throws on failure. limpiarJuego runs
				// only after that succeeds, so a failed attempt leaves the current game untouched.
				TcpClient tcp = new TcpClient(ipServidor, (int)puertosConexion.General);
				// limpiarJuego also calls cerrarConexion, so any earlier server connection is
				// dropped before the new one is stored.
				limpiarJuego();
				tcpServidor = tcp;
				nsServidor = tcpServidor.GetStream();
				return true;
			}
			catch (Exception e)
			{
				MessageBox.Show("No se puede conectar con el servidor " + ipServidor + ":\n" + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		/// <summary>
		/// Envía los datos del cliente; el servidor responde con el índice de jugador (-1 si no lo admite)
		/// </summary>
		public bool enviarDatosCliente(string nombreCliente, Color colorMech, bool jugAutomatico, string fichero)
		{
			// The index is -1 until the server answers.
			clienteRed = new Cliente(-1, nombreCliente, "", (int)puertosConexion.General, colorMech, jugAutomatico, fichero);
			try
			{
				Comunicacion.enviarObjeto(nsServidor, clienteRed);
				// The server answers the Cliente object with a single int, which becomes this
				// client's player index.
				clienteRed.indiceCliente = Comunicacion.recibirCodigo(nsServidor);
			}
			catch (Exception e)
			{
				cerrarConexion();
				MessageBox.Show("No se han podido enviar los datos al servidor:\n" + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			// A negative index means the server refused the player; the connection is closed in
			// that case.
			if (clienteRed.indiceCliente >= 0)
				return true;
			cerrarConexion();
			MessageBox.Show("El servidor no admite más jugadores (está completo o tiene un juego en marcha).", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		public DatosConfiguracion recibirConfiguracionServidor()
		{
			try
			{
				// Stored in configJuego, so the window's wind label and end-of-turn controls
				// follow the server's settings rather than the local ones.
				configJuego = (DatosConfiguracion)Comunicacion.recibirObjeto(nsServidor);
				return configJuego;
			}
			catch (Exception)
			{
				cerrarConexion();
				MessageBox.Show("No se ha recibido la configuración del servidor.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
		}

		/// <summary>
		/// Con el cliente aceptado se envía su mech y se espera el juego; si no, se cierra la conexión
		/// </summary>
		public void clienteNuevoAceptado(bool exito, Servidor servidor, Mech mech)
		{
			// When the dialog was cancelled the connection closes silently. When it was accepted
			// but the connection is already gone, an error is shown.
			if (!exito || nsServidor == null)
			{
				cerrarConexion();
				if (exito)
					MessageBox.Show("No hay conexión con el servidor.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			try
			{
				Comunicacion.enviarObjeto(nsServidor, mech);
			}
			catch (Exception)
			{
				// A failed send is handled as a lost connection, which clears the fields and shows
				// the message in labelJugador.
				conexionPerdida();
				return;
			}
			// The stream is passed as the thread's argument, so the thread keeps reading the
			// stream it started with even after the fields are cleared or replaced. Because it is
			// a background thread, it does not keep the process alive.
			Thread hilo = new Thread(new ParameterizedThreadStart(leerServidor));
			hilo.IsBackground = true;
			hilo.Start(nsServidor);
			labelJugador.ForeColor = mech.ColorMech;
			labelJugador.Text = "Conectado a " + servidor.ip + " como jugador " + clienteRed.indiceCliente + "." +
				Environment.NewLine + "Esperando el comienzo del juego.";
		}

		/// <summary>
		/// This can be called more than once. Setting nsServidor to null sends later actions back
		/// to the local game.
		/// </summary>
		private void cerrarConexion()
		{
			if (tcpServidor != null)
				tcpServidor.Close();
			tcpServidor = null;
			nsServidor = null;
		}

		private void conexionPerdida()
		{
			// Only the first report has any effect. If the connection was already closed, for
			// example after JuegoTerminado, nothing changes.
			if (tcpServidor == null)
				return;
			cerrarConexion();
			quitarControl();
			labelJugador.ForeColor = Color.DarkRed;
			labelJugador.Text = "Se ha perdido la conexión con el servidor.";
		}
		#endregion

		#region Juego en red
		/// <summary>
		/// Hilo que lee los mensajes del servidor; cada uno se atiende en el hilo de la ventana, en orden
		/// </summary>
		private void leerServidor(object ns)
		{
			// Kept so that it can later be compared with nsServidor, to tell whether this thread's
			// connection is still the current one.
			NetworkStream nsLectura = (NetworkStream)ns;
			try
			{
				mensajeRed codigo;
				do
				{
					// All of a message's fields are read on this thread before the handler is
					// posted, so the next read starts at the next message code.
					codigo = (mensajeRed)Comunicacion.recibirCodigo(nsLectura);
					switch (codigo)
					{
						case mensajeRed.InicioJuego:
						{
							Mapa mapa = (Mapa)Comunicacion.recibirObjeto(nsLectura);
							Mech[] mechs = (Mech[])Comunicacion.recibirObjeto(nsLectura);
							DatosConfiguracion config = (DatosConfiguracion)Comunicacion.recibirObjeto(nsLectura);
							// configJuego must be set first: empezarJuegoRed calls mostrarMapa,
							// which calls cambioViento, which reads configJuego.Viento.
							enVentana(delegate { configJuego = config; empezarJuegoRed(mapa, mechs); });
							break;
						}
						case mensajeRed.NuevoTurno:
						{
							int turno = Comunicacion.recibirEntero(nsLectura);
							int[] iniciativa = (int[])Comunicacion.recibirObjeto(nsLectura);
							enVentana(delegate { nuevoTurno(turno, iniciativa); });
							break;
						}
						case mensajeRed.TextoLog:
						{
							string texto = Comunicacion.recibirStringAcentos(nsLectura);
							enVentana(delegate { textoLog(texto); });
							break;
						}
						case mensajeRed.CambioViento:
						{
							int direccion = Comunicacion.recibirEntero(nsLectura);
							// The map's wind direction is updated before the label, so later
							// drawings and automatic-player files use the new direction.
							enVentana(delegate { mapaJuego.DirViento = direccion; cambioViento(direccion); });
							break;
						}
						case mensajeRed.Hexagono:
						{
							int fila = Comunicacion.recibirEntero(nsLectura);
							int columna = Comunicacion.recibirEntero(nsLectura);
							byte[] hexagono = Comunicacion.recibirDatos(nsLectura);
							// Only the changed cell is updated, and only that hexagon's rectangle
							// is redrawn.
							enVentana(delegate { mapaJuego.MapaHex[fila, columna].fromHexagonoReducido(hexagono); pintarHexagono(fila, columna); });
							break;
						}
						case mensajeRed.EstadoMech:
						{
							int jugador = Comunicacion.recibirEntero(nsLectura);
							byte[] estado = Comunicacion.recibirDatos(nsLectura);
							byte[] vida = Comunicacion.recibirDatos(nsLectura);
							enVentana(delegate
							{
								vectorEstados[jugador].fromEstadoMechReducido(estado);
								vectorEstados[jugador].fromVidaMechReducida(vida);
								// actualizarMech rewrites the mech status text and redraws the
								// whole map.
								actualizarMech(jugador, ref vectorEstados[jugador]);
							});
							break;
						}
						case mensajeRed.AmputarMiembro:
						{
							int jugador = Comunicacion.recibirEntero(nsLectura);
							int localizacion = Comunicacion.recibirEntero(nsLectura);
							enVentana(delegate { amputarMiembro(jugador, localizacion); });
							break;
						}
						case mensajeRed.ImpactoCritico:
						{
							int jugador = Comunicacion.recibirEntero(nsLectura);
							int localizacion = Comunicacion.recibirEntero(nsLectura);
							int slot = Comunicacion.recibirEntero(nsLectura);
							enVentana(delegate { impactoCritico(jugador, localizacion, slot); });
							break;
						}
						case mensajeRed.Mensaje:
						{
							int jugador = Comunicacion.recibirEntero(nsLectura);
							string msg = Comunicacion.recibirStringAcentos(nsLectura);
							enVentana(delegate { mensaje(jugador, msg); });
							break;
						}
						case mensajeRed.PonerControl:
						{
							faseJuego fase = (faseJuego)Comunicacion.recibirEntero(nsLectura);
							int jugador = Comunicacion.recibirEntero(nsLectura);
							byte[] estado = Comunicacion.recibirDatos(nsLectura);
							byte[] vida = Comunicacion.recibirDatos(nsLectura);
							object[] datosMech = (object[])Comunicacion.recibirObjeto(nsLectura);
							enVentana(delegate { ponerControlRed(fase, jugador, estado, vida, datosMech); });
							break;
						}
						case mensajeRed.QuitarControl:
							enVentana(delegate { quitarControl(); });
							break;
						case mensajeRed.JuegoTerminado:
							// This code also ends the read loop. Closing the connection afterwards
							// nulls nsServidor, so the window leaves network mode.
							enVentana(delegate { juegoTerminado(); cerrarConexion(); });
							break;
					}
				} while (codigo != mensajeRed.JuegoTerminado);
			}
			catch (Exception)
			{
				try
				{
					// A lost connection is reported only if this thread's stream is still the
					// current one, so the failure of an old, replaced connection is ignored.
					enVentana(delegate { if (nsLectura == nsServidor) conexionPerdida(); });
				}
				catch (Exception)
				{
					// La ventana ya está cerrada
				}
			}
		}

		private void enVentana(MethodInvoker metodo)
		{
			// BeginInvoke queues the delegate without waiting, so the reader keeps reading while
			// the handlers run one after another, in arrival order, on the window thread.
			BeginInvoke(metodo);
		}

		/// <summary>
		/// El juego del servidor empieza: mapa y mechs de todos; sólo el jugador propio puede ser automático
		/// </summary>
		private void empezarJuegoRed(Mapa mapa, Mech[] mechs)
		{
			// Arrays are sized from the server's mech count. Only this client's own entries in
			// jugadorAutomatico and programaJugador are filled; the others stay false and null, so
			// messages for other players go to labelMensaje.
			numJugadores = mechs.Length;
			jugadorAutomatico = new bool[numJugadores];
			programaJugador = new string[numJugadores];
			jugadorAutomatico[clienteRed.indiceCliente] = clienteRed.jugadorAutomatico;
			programaJugador[clienteRed.indiceCliente] = clienteRed.programaJugador;
			// Eight locations per mech, indexed as [player, location].
			miembroAmputado = new bool[numJugadores, 8];
			vectorEstados = new EstadoMech[numJugadores];
			for (int j = 0; j < numJugadores; j++)
			{
				// A null entry in mechs leaves the state's mech as the EstadoMech constructor set
				// it.
				vectorEstados[j] = new EstadoMech(numJugadores);
				if (mechs[j] != null)
					vectorEstados[j].mech = mechs[j];
			}
			mostrarMapa(mapa);
			labelJugador.Text = "Juego empezado: es el jugador " + clienteRed.indiceCliente + ".";
		}

		/// <summary>
		/// Completa el estado del mech del jugador con lo que envía el servidor y pone el control de la fase
		/// </summary>
		private void ponerControlRed(faseJuego fase, int Jugador, byte[] estado, byte[] vida, object[] datosMech)
		{
			// datosMech has a fixed layout: [0] is the full mech, [1] the ammunition list, [2]–[6]
			// the fire, line-of-sight, cover and firing-angle arrays, [7] seven ability flags in
			// the order assigned below, and [8] the five physical-attack flags.
			EstadoMech e = vectorEstados[Jugador];
			e.mech = (Mech)datosMech[0];
			e.listaMunicionExpulsar = (ArrayList)datosMech[1];
			e.vectorLocDisparadasTurno = (bool[])datosMech[2];
			e.vectorLdVs = (bool[])datosMech[3];
			e.vectorCoberturas = (bool[])datosMech[4];
			e.vectorAngulosTorso = (anguloDisparo[])datosMech[5];
			e.vectorAngulosPiernas = (anguloDisparo[])datosMech[6];
			bool[] puede = (bool[])datosMech[7];
			e.puedeLevantarse = puede[0];
			e.puedeAtacarPunetazosI = puede[1];
			e.puedeAtacarPunetazosD = puede[2];
			e.puedeAtacarPatadasI = puede[3];
			e.puedeAtacarPatadasD = puede[4];
			e.puedeAtacarArmasFisicasI = puede[5];
			e.puedeAtacarArmasFisicasD = puede[6];
			e.fromEstadoMechReducido(estado);
			e.fromVidaMechReducida(vida);
			bool[] fisico = (bool[])datosMech[8];
			// Each phase uses the same ponerControl* method that a local game calls through its
			// events, so the controls behave the same in both modes.
			switch (fase)
			{
				case faseJuego.Movimiento:
					ponerControlMovimiento(Jugador, ref vectorEstados[Jugador]);
					break;
				case faseJuego.Reaccion:
					ponerControlReaccion(Jugador, ref vectorEstados[Jugador]);
					break;
				case faseJuego.AtaqueArmas:
					ponerControlAtaqueArmas(Jugador, numJugadores, ref vectorEstados, ref mapaJuego);
					break;
				case faseJuego.AtaqueFisico:
					ponerControlAtaqueFisico(Jugador, numJugadores, ref vectorEstados, fisico[0], fisico[1], fisico[2], fisico[3], fisico[4]);
					break;
				case faseJuego.FinalTurno:
					ponerControlFinalTurno(Jugador, ref vectorEstados[Jugador], ref configJuego);
					break;
			}
		}

		/// <summary>
		/// Envía la acción al servidor: la fase y los datos reducidos
		/// </summary>
		private void enviarAccion(object datos)
		{
			try
			{
				// Each action becomes one message: the phase as its code, followed by the reduced
				// data, which enviarMensaje writes according to each element's type. Any other
				// type falls into the last branch and is cast to DatosAccionFinalTurno.
				if (datos is DatosAccionMovimiento)
					Comunicacion.enviarMensaje(nsServidor, (int)faseJuego.Movimiento, ((DatosAccionMovimiento)datos).toDatosAccionMovimientoReducidos());
				else if (datos is DatosAccionReaccion)
					Comunicacion.enviarMensaje(nsServidor, (int)faseJuego.Reaccion, ((DatosAccionReaccion)datos).toDatosAccionReaccionReducidos());
				else if (datos is DatosAccionAtaqueArmas)
					Comunicacion.enviarMensaje(nsServidor, (int)faseJuego.AtaqueArmas, ((DatosAccionAtaqueArmas)datos).toDatosAccionAtaqueArmasReducidos());
				else if (datos is DatosAccionAtaqueFisico)
					Comunicacion.enviarMensaje(nsServidor, (int)faseJuego.AtaqueFisico, ((DatosAccionAtaqueFisico)datos).toDatosAccionAtaqueFisicoReducidos());
				else
					Comunicacion.enviarMensaje(nsServidor, (int)faseJuego.FinalTurno, ((DatosAccionFinalTurno)datos).toDatosAccionFinalTurnoReducidos());
			}
			catch (Exception)
			{
				// A failed send is handled as a lost connection.
				conexionPerdida();
			}
		}
		#endregion
	}
}
