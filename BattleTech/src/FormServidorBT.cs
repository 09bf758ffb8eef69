/*
 * Runs the BattleTech server window: it accepts TCP clients, registers each one in a slot, and
 * relays the events of a Juego to them. A background thread accepts connections and starts one
 * thread per client. Each client thread does a handshake (receive a Cliente, send its index, send
 * the configuration, receive its Mech), then reads phase-coded actions and posts them to the UI
 * thread with BeginInvoke. The slot array and juego are shared by those threads and the UI thread,
 * and are changed under cerrojo. Empezar builds a Juego from the map file, subscribes its events,
 * broadcasts the start data and then starts it. When the game ends, limpiarJuego closes every
 * connection and resets the slots.
 */
using System;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace BattleTech
{
	/// <summary>
	/// Ventana del servidor de BattleTech: recibe a los clientes, dirige el juego y les reenvía sus eventos
	/// </summary>
	public class FormServidorBT : System.Windows.Forms.Form
	{
		/// <summary>
		/// Raised on the UI thread with a decoded action, only when it comes from the player whose
		/// turn it is and matches the requested phase.
		/// </summary>
		public event delegadoBotonAceptar EventoPulsacionBotonAceptar;
		/// <summary>
		/// Raised at the start of limpiarJuego, while juego is still set.
		/// </summary>
		public event delegadoLimpiarJuego EventoLimpiarJuego;
		/// <summary>
		/// Raised with the slot index when a connected client drops while a game is running.
		/// </summary>
		public event delegadoMatarJugador EventoMatarJugador;

		#region variables asociadas al apartado visual
		private System.Windows.Forms.Panel panelDatos;
		private System.Windows.Forms.Label labelJugadores;
		public System.Windows.Forms.TextBox textBoxJugadores;
		private System.Windows.Forms.Label labelMapa;
		public System.Windows.Forms.TextBox textBoxMapa;
		private System.Windows.Forms.Button buttonExaminar;
		private System.Windows.Forms.Button buttonOpciones;
		public System.Windows.Forms.Button buttonEmpezar;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabLog;
		private System.Windows.Forms.TabPage tabClientes;
		public FormPestLog pestLog;
		public FormPestClientes pestClientes;
		#endregion

		#region variables del servidor
		/// <summary>
		/// Sent to each client during its handshake and in InicioJuego. opcionesAceptadas replaces
		/// the whole object, and MaxJugadores sets the slot count.
		/// </summary>
		private DatosConfiguracion configJuego = new DatosConfiguracion();
		private FormOpcionesJuego formOpciones = null;
		public DataTable tablaClientes;
		/// <summary>
		/// Indexed by client index. Null means a free slot. A slot is filled before its mech
		/// arrives, and clienteConectado tells which slots are ready.
		/// </summary>
		private DatosClientes[] vectorDatosClientes;
		private Juego juego = null;
		/// <summary>
		/// Set by ponerControl. An action that arrives for any other phase is dropped in
		/// datosAccionRecibidos.
		/// </summary>
		private faseJuego faseEsperada;
		private TcpListener listener = null;
		// Protege vectorDatosClientes y juego frente a los hilos que atienden a los clientes
		private object cerrojo = new object();
		#endregion

		public FormServidorBT()
		{
			InitializeComponent();

			// The primary key on IndiceCliente lets clienteDesconectado find a client's row with
			// Rows.Find(indice).
			tablaClientes = new DataTable("Clientes");
			tablaClientes.Columns.Add("IndiceCliente", typeof(int));
			tablaClientes.Columns.Add("Nombre", typeof(string));
			tablaClientes.Columns.Add("IP", typeof(string));
			tablaClientes.Columns.Add("Automatico", typeof(bool));
			tablaClientes.PrimaryKey = new DataColumn[] {tablaClientes.Columns[0]};
			pestClientes = new FormPestClientes(tablaClientes, true);
			pestClientes.Dock = DockStyle.Fill;
			pestClientes.EventoBotonExpulsarClick += new delegadoBotonExpulsarClick(expulsarCliente);
			tabClientes.Controls.Add(pestClientes);

			// The first slot array is sized from the default configuration. Setting the text box
			// then fires textBoxJugadores_TextChanged.
			vectorDatosClientes = new DatosClientes[configJuego.MaxJugadores];
			textBoxJugadores.Text = configJuego.MaxJugadores.ToString();
			try
			{
				// Listens on all local addresses. If the port is busy, a SocketException leaves
				// listener null, no accept thread is started, and the window stays open without
				// clients.
				listener = new TcpListener(IPAddress.Any, (int)puertosConexion.General);
				listener.Start();
				// A background thread, so it does not keep the process alive after the window
				// closes.
				Thread hilo = new Thread(new ThreadStart(escuchar));
				hilo.IsBackground = true;
				hilo.Start();
				pestLog.textBoxLog.AppendText("Servidor esperando clientes en el puerto " + (int)puertosConexion.General + "." + Environment.NewLine);
			}
			catch (SocketException e)
			{
				listener = null;
				string msg = "No se puede escuchar en el puerto " + (int)puertosConexion.General + ": " + e.Message +
					Environment.NewLine + "¿Hay otro Servidor de BattleTech ejecutándose en este ordenador?";
				pestLog.textBoxLog.AppendText(msg + Environment.NewLine);
				MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			// Stop makes the blocking AcceptTcpClient in escuchar throw, which ends that thread.
			// Closing each connection makes that client's blocking read fail, so its thread exits
			// too.
			if (listener != null)
				listener.Stop();
			lock (cerrojo)
				foreach (DatosClientes datos in vectorDatosClientes)
					if (datos != null)
						datos.conexion.Close();
			base.OnClosed(e);
		}

		#region Clientes
		/// <summary>
		/// Hilo que acepta las conexiones; cada cliente se atiende en su propio hilo
		/// </summary>
		private void escuchar()
		{
			try
			{
				// The loop ends only through an exception, normally the one caused by
				// listener.Stop().
				while (true)
				{
					Thread hilo = new Thread(new ParameterizedThreadStart(atenderCliente));
					hilo.IsBackground = true;
					// Blocks until a client connects, then passes the TcpClient as the new
					// thread's argument.
					hilo.Start(listener.AcceptTcpClient());
				}
			}
			catch (Exception)
			{
				// listener.Stop() al cerrar la ventana
			}
		}

		/// <summary>
		/// Hilo de un cliente: recibe sus datos, le da su índice y la configuración, recibe su mech
		/// y después sus acciones, que pasa a la ventana
		/// </summary>
		private void atenderCliente(object conexion)
		{
			DatosClientes datos = new DatosClientes();
			datos.conexion = (TcpClient)conexion;
			datos.ns = datos.conexion.GetStream();
			try
			{
				// The first object on the stream must be a Cliente. If reading it fails,
				// datos.cliente stays null and the code after the catch does no disconnect
				// handling.
				datos.cliente = (Cliente)Comunicacion.recibirObjeto(datos.ns);
				datos.cliente.ip = ((IPEndPoint)datos.conexion.Client.RemoteEndPoint).Address.ToString();
				lock (cerrojo)
				{
					// Finds the first free slot. For example, slots [A, null, B] give i = 1; three
					// full slots give i = 3 = Length, which leads to -1.
					int i = 0;
					while (i < vectorDatosClientes.Length && vectorDatosClientes[i] != null)
						i++;
					// Sin sitio libre o con un juego en marcha, el cliente queda rechazado (índice -1)
					datos.cliente.indiceCliente = (juego == null && i < vectorDatosClientes.Length) ? i : -1;
					if (datos.cliente.indiceCliente >= 0)
						vectorDatosClientes[i] = datos;
				}
				// The index is always sent, even -1, so a rejected client learns why before the
				// connection closes.
				Comunicacion.enviarEntero(datos.ns, datos.cliente.indiceCliente);
				if (datos.cliente.indiceCliente < 0)
				{
					datos.conexion.Close();
					return;
				}
				Comunicacion.enviarObjeto(datos.ns, configJuego);
				// Until the mech arrives, clienteConectado stays false, so enviar and the start
				// count skip this slot.
				datos.mech = (Mech)Comunicacion.recibirObjeto(datos.ns);
				datos.clienteConectado = true;
				// The table and the log are UI controls, so the update is posted to the UI thread
				// and runs asynchronously.
				BeginInvoke(new delegadoClienteRecibido(clienteRecibido), new object[] {datos.cliente});

				while (true)
				{
					// Each action is a phase code followed by a data block. For an unknown code
					// the block is still read and then skipped, which keeps the stream aligned.
					faseJuego fase = (faseJuego)Comunicacion.recibirCodigo(datos.ns);
					byte[] accion = Comunicacion.recibirDatos(datos.ns);
					object datosAccion;
					switch (fase)
					{
						case faseJuego.Movimiento:
							DatosAccionMovimiento mov = new DatosAccionMovimiento();
							mov.fromDatosAccionMovimientoReducidos(accion);
							datosAccion = mov;
							break;
						case faseJuego.Reaccion:
							DatosAccionReaccion reac = new DatosAccionReaccion();
							reac.fromDatosAccionReaccionReducidos(accion);
							datosAccion = reac;
							break;
						case faseJuego.AtaqueArmas:
							DatosAccionAtaqueArmas armas = new DatosAccionAtaqueArmas();
							armas.fromDatosAccionAtaqueArmasReducidos(accion);
							datosAccion = armas;
							break;
						case faseJuego.AtaqueFisico:
							DatosAccionAtaqueFisico fisico = new DatosAccionAtaqueFisico();
							fisico.fromDatosAccionAtaqueFisicoReducidos(accion);
							datosAccion = fisico;
							break;
						case faseJuego.FinalTurno:
							DatosAccionFinalTurno fin = new DatosAccionFinalTurno();
							fin.fromDatosAccionFinalTurnoReducidos(accion);
							datosAccion = fin;
							break;
						default:
							continue;
					}
					// Posted to the UI thread, where it is checked against the current player and
					// the expected phase.
					BeginInvoke(new delegadoDatosAccionRecibidos(datosAccionRecibidos), new object[] {fase, datos.cliente.indiceCliente, datosAccion});
				}
			}
			catch (Exception)
			{
				// El cliente se ha ido, ha sido expulsado o se ha cerrado el servidor
			}
			datos.conexion.Close();
			// Rejected clients returned earlier. A client that failed before registering is
			// filtered again in clienteDesconectado by its identity check.
			if (datos.cliente != null && datos.cliente.indiceCliente >= 0)
				try
				{
					// BeginInvoke throws once the window handle is gone, which happens when the
					// server itself is closing.
					BeginInvoke(new MethodInvoker(delegate { clienteDesconectado(datos); }));
				}
				catch (Exception)
				{
					// La ventana ya está cerrada
				}
		}

		private void clienteRecibido(Cliente cliente)
		{
			tablaClientes.Rows.Add(new object[] {cliente.indiceCliente, cliente.nombre, cliente.ip, cliente.jugadorAutomatico});
			pestLog.textBoxLog.AppendText("Cliente conectado: " + cliente.nombre + " (" + cliente.ip + "), jugador " + cliente.indiceCliente + "." + Environment.NewLine);
		}

		private void clienteDesconectado(DatosClientes datos)
		{
			// Runs on the UI thread for each registered client whose thread has ended.
			int indice = datos.cliente.indiceCliente;
			lock (cerrojo)
			{
				// Ignores stale data. That covers a slot array replaced by limpiarJuego, a slot
				// now held by another client, or an index beyond an array that was made smaller.
				if (indice >= vectorDatosClientes.Length || vectorDatosClientes[indice] != datos)
					return;
				// From here on enviar and buttonEmpezar_Click skip this client.
				datos.clienteConectado = false;
				// Durante el juego el hueco se queda: Juego sigue usando los datos del cliente
				if (juego == null)
					vectorDatosClientes[indice] = null;
			}
			// The row may already be gone if limpiarJuego cleared the table. In that case nothing
			// is logged.
			DataRow fila = tablaClientes.Rows.Find(indice);
			if (fila != null)
			{
				tablaClientes.Rows.Remove(fila);
				pestLog.textBoxLog.AppendText("Cliente desconectado: " + datos.cliente.nombre + "." + Environment.NewLine);
			}
			if (juego != null)
				EventoMatarJugador(indice);
		}

		/// <summary>
		/// Called from the clients tab. Closing the socket makes the client's own thread fail on
		/// its read and run the normal disconnect path.
		/// </summary>
		private void expulsarCliente(int indiceCliente)
		{
			if (vectorDatosClientes[indiceCliente] != null)
				vectorDatosClientes[indiceCliente].conexion.Close();
		}

		/// <summary>
		/// Envía un mensaje al cliente destino (-1: a todos los conectados)
		/// </summary>
		private void enviar(int destino, mensajeRed codigo, params object[] datos)
		{
			// A destino of -1 reaches every slot that is filled and connected. Any other value
			// reaches at most that one slot.
			for (int i = 0; i < vectorDatosClientes.Length; i++)
				if ((destino == -1 || destino == i) && vectorDatosClientes[i] != null && vectorDatosClientes[i].clienteConectado)
					try
					{
						Comunicacion.enviarMensaje(vectorDatosClientes[i].ns, (int)codigo, datos);
					}
					catch (Exception)
					{
						// El hilo de ese cliente ve la desconexión y la trata
					}
		}
		#endregion

		#region Opciones y comienzo del juego
		private void textBoxJugadores_TextChanged(object sender, System.EventArgs e)
		{
			int n;
			// Text that is not a number, or any value below 2, is ignored and leaves the player
			// count unchanged.
			if (!int.TryParse(textBoxJugadores.Text, out n) || n < 2)
				return;
			lock (cerrojo)
			{
				// No se quita el hueco de un cliente ya conectado
				for (int i = n; i < vectorDatosClientes.Length; i++)
					if (vectorDatosClientes[i] != null)
						return;
				Array.Resize(ref vectorDatosClientes, n);
				configJuego.MaxJugadores = n;
			}
		}

		private void buttonExaminar_Click(object sender, System.EventArgs e)
		{
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
				textBoxMapa.Text = openFileDialog1.FileName;
		}

		private void buttonOpciones_Click(object sender, System.EventArgs e)
		{
			// The options form is created once and reused, so its fields keep their values between
			// openings.
			if (formOpciones == null)
			{
				formOpciones = new FormOpcionesJuego();
				formOpciones.EventoOpcionesJuegoAceptadas += new delegadoOpcionesJuegoAceptadas(opcionesAceptadas);
			}
			formOpciones.ShowDialog(this);
		}

		/// <summary>
		/// FormOpcionesJuego crea una configuración nueva: conserva el número de jugadores y los tiempos
		/// </summary>
		private void opcionesAceptadas(DatosConfiguracion config)
		{
			// Carries over the player count and the time limits, which FormOpcionesJuego does not
			// set.
			config.MaxJugadores = configJuego.MaxJugadores;
			config.limitarTiempoJugadoresNormales = configJuego.limitarTiempoJugadoresNormales;
			config.limitarTiempoJugadoresAutomaticos = configJuego.limitarTiempoJugadoresAutomaticos;
			config.tiempoJugadoresNormales = configJuego.tiempoJugadoresNormales;
			config.tiempoJugadoresAutomaticos = configJuego.tiempoJugadoresAutomaticos;
			configJuego = config;
		}

		private void buttonEmpezar_Click(object sender, System.EventArgs e)
		{
			int conectados = 0;
			// Counts only clients that have finished the handshake, meaning their mech has been
			// received.
			for (int i = 0; i < vectorDatosClientes.Length; i++)
				if (vectorDatosClientes[i] != null && vectorDatosClientes[i].clienteConectado)
					conectados++;
			if (juego != null || conectados < 2)
			{
				MessageBox.Show("Hacen falta al menos dos clientes conectados y ningún juego en marcha.");
				return;
			}
			Mapa mapa;
			try
			{
				// Reads the map from the path in the text box. Any failure shows the message and
				// leaves the server waiting, with no game created.
				mapa = new MAPReader().read(textBoxMapa.Text);
			}
			catch (Exception ex)
			{
				MessageBox.Show("No se puede leer el mapa:\n" + ex.Message + "\nIndique otro fichero.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			lock (cerrojo)
				juego = new Juego(this, ref vectorDatosClientes, ref mapa, ref configJuego);
			// All handlers are attached before the broadcast and before Empezar. Several events
			// share one handler, such as both hexagon events and the three mech-state events.
			juego.EventoNuevoTurno += new delegadoNuevoTurno(nuevoTurno);
			juego.EventoTextoLog += new delegadoTextoLog(textoLog);
			juego.EventoCambioViento += new delegadoCambioViento(cambioViento);
			juego.EventoPintarHexagono += new delegadoPintarHexagono(hexagonoModificado);
			juego.EventoHexagonoModificado += new delegadoHexagonoModificado(hexagonoModificado);
			juego.EventoPintarMechsMapa += new delegadoPintarMechsMapa(pintarMechsMapa);
			juego.EventoActualizarFormulario += new delegadoActualizarFormulario(estadoMechModificado);
			juego.EventoEstadoMechModificado += new delegadoEstadoMechModificado(estadoMechModificado);
			juego.EventoVidaMechModificada += new delegadoEstadoMechModificado(estadoMechModificado);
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

			// Los clientes reciben el mapa y los mechs antes de los primeros eventos del juego
			Mech[] mechs = new Mech[vectorDatosClientes.Length];
			for (int i = 0; i < mechs.Length; i++)
				if (vectorDatosClientes[i] != null && vectorDatosClientes[i].clienteConectado)
					mechs[i] = vectorDatosClientes[i].mech;
			// Broadcast before Empezar, so clients have the map, mechs and configuration before
			// any turn message.
			enviar(-1, mensajeRed.InicioJuego, mapa, mechs, configJuego);
			buttonEmpezar.Enabled = false;
			pestLog.textBoxLog.AppendText("Juego empezado." + Environment.NewLine);

			juego.Empezar();
		}

		/// <summary>
		/// Al terminar el juego se cierran las conexiones (los mechs quedan dañados) y el servidor
		/// vuelve a esperar clientes
		/// </summary>
		private void limpiarJuego()
		{
			// Lets subscribers reset their own state before the server drops its reference to
			// juego.
			EventoLimpiarJuego();
			lock (cerrojo)
			{
				// The game is cleared first, then a new slot array replaces the old one. When each
				// closed client's thread reaches clienteDesconectado, the identity check then
				// finds its data gone and does nothing.
				juego = null;
				foreach (DatosClientes datos in vectorDatosClientes)
					if (datos != null)
						datos.conexion.Close();
				vectorDatosClientes = new DatosClientes[configJuego.MaxJugadores];
			}
			// Rows are cleared here because clienteDesconectado no longer finds the old clients in
			// their slots.
			tablaClientes.Rows.Clear();
			buttonEmpezar.Enabled = true;
		}
		#endregion

		#region Eventos del juego, que se reenvían a los clientes
		private void datosAccionRecibidos(faseJuego faseActual, int indiceCliente, object datosAccion)
		{
			// Sólo cuenta la acción del jugador que tiene el turno, en la fase que se le ha pedido
			if (juego != null && indiceCliente == juego.Jugador && faseActual == faseEsperada)
				EventoPulsacionBotonAceptar(datosAccion, vectorDatosClientes[indiceCliente].cliente.jugadorAutomatico);
		}

		private void nuevoTurno(int Turno, int[] iniciativa)
		{
			// Sent to every connected client: the turn number and the initiative order.
			enviar(-1, mensajeRed.NuevoTurno, Turno, iniciativa);
		}

		private void textoLog(string texto)
		{
			// Shown in the server's own log and also broadcast to every client.
			pestLog.textBoxLog.AppendText(texto);
			enviar(-1, mensajeRed.TextoLog, texto);
		}

		private void cambioViento(int direccionNueva)
		{
			enviar(-1, mensajeRed.CambioViento, direccionNueva);
		}

		private void hexagonoModificado(int fila, int columna)
		{
			// Sends the hexagon's current state from the game map, in reduced form, together with
			// its row and column.
			enviar(-1, mensajeRed.Hexagono, fila, columna, juego.mapaJuego.MapaHex[fila, columna].toHexagonoReducido());
		}

		private void pintarMechsMapa(ref EstadoMech[] vectorEstados)
		{
			// The position j in vectorEstados is the player index sent with each state.
			for (int j = 0; j < vectorEstados.Length; j++)
				estadoMechModificado(j, ref vectorEstados[j]);
		}

		private void estadoMechModificado(int Jugador, ref EstadoMech estado)
		{
			// One message carries both the reduced state and the reduced life of the mech.
			enviar(-1, mensajeRed.EstadoMech, Jugador, estado.toEstadoMechReducido(), estado.toVidaMechReducida());
		}

		private void amputarMiembro(int Jugador, int localizacion)
		{
			enviar(-1, mensajeRed.AmputarMiembro, Jugador, localizacion);
		}

		private void impactoCritico(int Jugador, int localizacion, int slot)
		{
			enviar(-1, mensajeRed.ImpactoCritico, Jugador, localizacion, slot);
		}

		private void resultadoAccion(int Jugador, faseJuego faseActual, bool resultado, string msgFallo)
		{
			// Successful results are not forwarded. A failure becomes a private message to that
			// player.
			if (!resultado)
				mensaje(Jugador, msgFallo);
		}

		private void mensaje(int Jugador, string msg)
		{
			// Sent only to that player's client. The player index is also repeated in the message
			// data.
			enviar(Jugador, mensajeRed.Mensaje, Jugador, msg);
		}

		private void juegoTerminado()
		{
			enviar(-1, mensajeRed.JuegoTerminado);
			// Se limpia cuando Juego haya terminado de atender el evento
			BeginInvoke(new MethodInvoker(limpiarJuego));
		}

		private void ponerControlMovimiento(int Jugador, ref EstadoMech estado)
		{
			// Phases without physical attacks send five false flags, so the PonerControl message
			// always has the same shape.
			ponerControl(Jugador, faseJuego.Movimiento, new bool[5]);
		}

		private void ponerControlReaccion(int Jugador, ref EstadoMech estado)
		{
			ponerControl(Jugador, faseJuego.Reaccion, new bool[5]);
		}

		private void ponerControlAtaqueArmas(int Jugador, int numJugadores, ref EstadoMech[] vectorEstados, ref Mapa mapaJuego)
		{
			ponerControl(Jugador, faseJuego.AtaqueArmas, new bool[5]);
		}

		private void ponerControlAtaqueFisico(int Jugador, int numJugadores, ref EstadoMech[] vectorEstados, bool punoIzdo, bool punoDcho, bool patadaIzda, bool patadaDcha, bool garrotazo)
		{
			// Flag order: left punch, right punch, left kick, right kick, club.
			ponerControl(Jugador, faseJuego.AtaqueFisico, new bool[] {punoIzdo, punoDcho, patadaIzda, patadaDcha, garrotazo});
		}

		private void ponerControlFinalTurno(int Jugador, ref EstadoMech estado, ref DatosConfiguracion config)
		{
			ponerControl(Jugador, faseJuego.FinalTurno, new bool[5]);
		}

		/// <summary>
		/// Pide la acción al cliente del jugador, con lo que su control y su jugador automático leen
		/// del estado del mech y que los mensajes de estado no llevan
		/// </summary>
		private void ponerControl(int Jugador, faseJuego fase, bool[] ataqueFisico)
		{
			// Set before the request goes out, so the client's reply is accepted when it arrives.
			faseEsperada = fase;
			EstadoMech e = juego.vectorEstados[Jugador];
			// Mech y lista de munición van en el mismo objeto para que la lista apunte al equipo del mech
			object[] datosMech = {e.mech, e.listaMunicionExpulsar, e.vectorLocDisparadasTurno, e.vectorLdVs,
				e.vectorCoberturas, e.vectorAngulosTorso, e.vectorAngulosPiernas, new bool[] {e.puedeLevantarse,
				e.puedeAtacarPunetazosI, e.puedeAtacarPunetazosD, e.puedeAtacarPatadasI, e.puedeAtacarPatadasD,
				e.puedeAtacarArmasFisicasI, e.puedeAtacarArmasFisicasD}, ataqueFisico};
			// Sent only to the client of Jugador, with the phase as an int, followed by the
			// reduced state, the reduced life and the extra mech data.
			enviar(Jugador, mensajeRed.PonerControl, (int)fase, Jugador, e.toEstadoMechReducido(), e.toVidaMechReducida(), datosMech);
		}

		private void quitarControl()
		{
			// Broadcast to every client, so none of them keeps an active control.
			enviar(-1, mensajeRed.QuitarControl);
		}
		#endregion

		#region Código generado por el Diseñador de Windows Forms
		/// <summary>
		/// Builds the data panel and the two tabs. The clients tab gets its content in the
		/// constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelDatos = new System.Windows.Forms.Panel();
			this.labelJugadores = new System.Windows.Forms.Label();
			this.textBoxJugadores = new System.Windows.Forms.TextBox();
			this.labelMapa = new System.Windows.Forms.Label();
			this.textBoxMapa = new System.Windows.Forms.TextBox();
			this.buttonExaminar = new System.Windows.Forms.Button();
			this.buttonOpciones = new System.Windows.Forms.Button();
			this.buttonEmpezar = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabLog = new System.Windows.Forms.TabPage();
			this.tabClientes = new System.Windows.Forms.TabPage();
			this.pestLog = new FormPestLog();
			this.SuspendLayout();
			// 
			// panelDatos
			// 
			this.panelDatos.Controls.Add(this.labelJugadores);
			this.panelDatos.Controls.Add(this.textBoxJugadores);
			this.panelDatos.Controls.Add(this.labelMapa);
			this.panelDatos.Controls.Add(this.textBoxMapa);
			this.panelDatos.Controls.Add(this.buttonExaminar);
			this.panelDatos.Controls.Add(this.buttonOpciones);
			this.panelDatos.Controls.Add(this.buttonEmpezar);
			this.panelDatos.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelDatos.Size = new System.Drawing.Size(700, 64);
			this.labelJugadores.Location = new System.Drawing.Point(8, 10);
			this.labelJugadores.Size = new System.Drawing.Size(60, 20);
			this.labelJugadores.Text = "Jugadores:";
			this.textBoxJugadores.Location = new System.Drawing.Point(70, 8);
			this.textBoxJugadores.Size = new System.Drawing.Size(40, 20);
			this.textBoxJugadores.TextChanged += new System.EventHandler(this.textBoxJugadores_TextChanged);
			this.labelMapa.Location = new System.Drawing.Point(130, 10);
			this.labelMapa.Size = new System.Drawing.Size(40, 20);
			this.labelMapa.Text = "Mapa:";
			this.textBoxMapa.Location = new System.Drawing.Point(172, 8);
			this.textBoxMapa.Size = new System.Drawing.Size(400, 20);
			this.buttonExaminar.Location = new System.Drawing.Point(580, 5);
			this.buttonExaminar.Size = new System.Drawing.Size(80, 25);
			this.buttonExaminar.Text = "Examinar";
			this.buttonExaminar.Click += new System.EventHandler(this.buttonExaminar_Click);
			this.buttonOpciones.Location = new System.Drawing.Point(8, 34);
			this.buttonOpciones.Size = new System.Drawing.Size(100, 25);
			this.buttonOpciones.Text = "Opciones...";
			this.buttonOpciones.Click += new System.EventHandler(this.buttonOpciones_Click);
			this.buttonEmpezar.Location = new System.Drawing.Point(116, 34);
			this.buttonEmpezar.Size = new System.Drawing.Size(110, 25);
			this.buttonEmpezar.Text = "Empezar juego";
			this.buttonEmpezar.Click += new System.EventHandler(this.buttonEmpezar_Click);
			this.openFileDialog1.Title = "Indique el fichero del Mapa";
			this.openFileDialog1.Filter = "Archivos de Map Editor (*.bme)|*.bme|Todos los archivos (*.*)|*.*";
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabLog);
			this.tabControl.Controls.Add(this.tabClientes);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabLog.Text = "Log";
			this.tabLog.Controls.Add(this.pestLog);
			this.tabClientes.Text = "Clientes";
			this.pestLog.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// FormServidorBT
			// 
			this.ClientSize = new System.Drawing.Size(700, 500);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.panelDatos);
			this.Name = "FormServidorBT";
			this.Text = "Servidor BattleTech";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
