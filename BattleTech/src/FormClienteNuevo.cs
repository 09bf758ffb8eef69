/*
 * A Windows Forms dialog that collects a player name, a server IP, a mech file with its colour
 * and, optionally, an executable for automatic play, then runs the client's join sequence through
 * four delegates raised as events. On Aceptar it checks the fields and loads the mech with
 * DBReader. On the first acceptance it also asks the subscribers to connect, send the player data
 * and return the server's game configuration. It then checks the mech against that configuration,
 * closes, and reports acceptance with a Servidor built from the resolved address. The conectado
 * and mechEnviado flags let a later Aceptar skip reconnecting, and let closing report a
 * cancellation only when connected with no mech sent.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Net;

namespace BattleTech
{

	public class FormClienteNuevo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonAceptar;
		private System.Windows.Forms.Button buttonCancelar;
		private System.Windows.Forms.Button buttonExaminar;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.TextBox textBoxMech;
		private System.Windows.Forms.TextBox textBoxNombre;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox textBoxIP;
		public System.Windows.Forms.Label labelColor;
		private System.Windows.Forms.ColorDialog colorDialog1;
		private BattleTech.Mech mech;
		private System.Windows.Forms.GroupBox groupBoxMech;
		private System.Windows.Forms.GroupBox groupBoxNombre;
		private System.Windows.Forms.GroupBox groupBoxAutomatico;
		private System.Windows.Forms.CheckBox checkBoxAutomatico;
		private System.Windows.Forms.OpenFileDialog openFileDialog2;
		private System.Windows.Forms.TextBox textBoxAutomatico;
		private System.Windows.Forms.Button buttonExaminarAutomatico;
		private delegadoClienteNuevoAceptado delegadoAceptado; //Para avisar si el CLiente Nuevo queda aceptado o cancelado
		private delegadoConectarServidor delegadoConectar; //para solicitar la conexión con el servidor al cliente
		private delegadoEnviarDatosCliente delegadoEnviarDatos; //para solicitar el envio de los datos del cliente
		private delegadoRecibirConfiguracionServidor delegadoConfiguracion; //para pedir las restricciones del servidor

		/// <summary>
		/// The four delegates are invoked directly with no null check, so EventoConectarServidor,
		/// EventoEnviarDatosCliente, EventoRecibirConfiguracionServidor and
		/// EventoClienteNuevoAceptado need subscribers before Aceptar is pressed.
		/// </summary>
		public event delegadoClienteNuevoAceptado EventoClienteNuevoAceptado
		{
			add { delegadoAceptado += value; }
			remove { delegadoAceptado -= value; }
		}

		public event delegadoConectarServidor EventoConectarServidor
		{
			add { delegadoConectar += value; }
			remove { delegadoConectar -= value; }
		}

		public event delegadoEnviarDatosCliente EventoEnviarDatosCliente
		{
			add { delegadoEnviarDatos += value; }
			remove { delegadoEnviarDatos -= value; }
		}

		public event delegadoRecibirConfiguracionServidor EventoRecibirConfiguracionServidor
		{
			add { delegadoConfiguracion += value; }
			remove { delegadoConfiguracion -= value; }
		}

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Replaced by whatever delegadoConfiguracion returns; a limit of zero or less in it means
		/// that limit is not applied.
		/// </summary>
		private DatosConfiguracion configJuego = new DatosConfiguracion();
		/// <summary>
		/// Set true once delegadoConectar succeeds and back to false if sending the data or
		/// fetching the configuration fails, so the next Aceptar repeats the handshake.
		/// </summary>
		private bool conectado = false;
		/// <summary>
		/// Set just before closing after a successful acceptance, so the Closing handler does not
		/// also report a cancellation.
		/// </summary>
		private bool mechEnviado = false;

		public FormClienteNuevo()
		{
			InitializeComponent();

			this.openFileDialog1.Title="Indique el fichero del Mech";
			this.openFileDialog1.Filter="Archivos de Drawing Board (*.dbm)|*.dbm|Todos los archivos (*.*)|*.*";
			this.openFileDialog1.RestoreDirectory=false;

			this.openFileDialog2.Title="Indique el fichero ejecutable que controlará al Mech";
			this.openFileDialog2.Filter="Archivos exe (*.exe)|*.exe|Archivos bat (*.bat)|*.bat|Todos los archivos (*.*)|*.*";
			this.openFileDialog2.RestoreDirectory=false;
		}

		/// <summary>
		/// Prefills the fields; setting Checked to true fires CheckedChanged, which enables the
		/// automatic-player group, and the executable path is copied only in that case.
		/// </summary>
		public FormClienteNuevo(string nombre, string fichMech, string ip, bool jugAutomatico, string fichero)
		{
			InitializeComponent();
			this.openFileDialog1.Title="Indique el fichero del Mech";
			this.openFileDialog1.Filter="Archivos de Drawing Board (*.dbm)|*.dbm|Todos los archivos (*.*)|*.*";
			this.openFileDialog1.RestoreDirectory=false;

			this.openFileDialog2.Title="Indique el fichero ejecutable que controlará al Mech";
			this.openFileDialog2.Filter="Archivos exe (*.exe)|*.exe|Archivos bat (*.bat)|*.bat|Todos los archivos (*.*)|*.*";
			this.openFileDialog2.RestoreDirectory=false;

			this.textBoxNombre.Text=nombre;
			this.textBoxMech.Text=fichMech;
			this.textBoxIP.Text=ip;
			this.checkBoxAutomatico.Checked=jugAutomatico;
			if (jugAutomatico)
				this.textBoxAutomatico.Text=fichero;
		}

		/// <summary>
		/// Returns the mech read by DBReader, or null after any exception. On failure it shows a
		/// message, clears textBoxMech and focuses it, so callers must test for null.
		/// </summary>
		private Mech leerMech(String fichero)
		{
			Mech aux = new Mech();
			DBReader dbr = new DBReader();
			try
			{
				aux=dbr.read(fichero);
			}
			catch (System.IO.FileNotFoundException)
			{
				MessageBox.Show("El fichero especificado no existe.\nIndique otro fichero o vuelva a intentarlo.", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error); 
				this.textBoxMech.Text="";
				this.textBoxMech.Focus();
				aux=null;
			}
			catch(System.IO.EndOfStreamException)
			{
				MessageBox.Show("Error de fin de fichero.\nIndique otro fichero.", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error); 
				this.textBoxMech.Text="";
				this.textBoxMech.Focus();
				aux=null;
			}
			catch(System.IO.IOException e)
			{
				// FileNotFoundException and EndOfStreamException derive from IOException and are
				// caught earlier, so this branch only sees other I/O errors.
				MessageBox.Show("Error de E/S:\n" + e.Message + "\nIndique otro fichero.", "Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
				this.textBoxMech.Text="";
				this.textBoxMech.Focus();
				aux=null;
			}
			catch(MiException e)
			{
				MessageBox.Show(e.Message + "\nFichero no válido. Indique otro fichero.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); 
				this.textBoxMech.Text="";
				this.textBoxMech.Focus();
				aux=null;
			}
			catch(System.Exception e)
			{
				MessageBox.Show("Fallo no tratado:\n" + e.Message+"\nIndique otro fichero.", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error); 
				this.textBoxMech.Text="";
				this.textBoxMech.Focus();
				aux=null;
			}
			return aux;
		}

		/// <summary>
		/// Reopens the colour dialog until the user picks something other than pure white or black,
		/// or cancels. On cancel the colour passed in is returned unchanged. Only R, G and B are
		/// compared, so alpha is ignored: picking 255,255,255 warns and reopens.
		/// </summary>
		internal static Color leerColor(ColorDialog colorDialog1, Color color)
		{
			bool repite = true;
			while (repite)
			{				
				repite = false;
				// The else below belongs to the colour test, not to this one, so a cancelled
				// dialog leaves repite false and ends the loop.
				if (colorDialog1.ShowDialog()==DialogResult.OK)
					if ((colorDialog1.Color.R==Color.White.R && colorDialog1.Color.G==Color.White.G && colorDialog1.Color.B==Color.White.B) || 
						(colorDialog1.Color.R==Color.Black.R && colorDialog1.Color.G==Color.Black.G && colorDialog1.Color.B==Color.Black.B))
				{
					MessageBox.Show("Color no permitido.\nEscoja un color que no sea el blanco ni el negro.");
					repite=true;
				}
				else color = colorDialog1.Color;
			}
			return color;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Código generado por el Diseñador de Windows Forms
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormClienteNuevo));
			this.buttonAceptar = new System.Windows.Forms.Button();
			this.buttonCancelar = new System.Windows.Forms.Button();
			this.groupBoxMech = new System.Windows.Forms.GroupBox();
			this.labelColor = new System.Windows.Forms.Label();
			this.textBoxMech = new System.Windows.Forms.TextBox();
			this.buttonExaminar = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.groupBoxNombre = new System.Windows.Forms.GroupBox();
			this.textBoxNombre = new System.Windows.Forms.TextBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.textBoxIP = new System.Windows.Forms.TextBox();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.groupBoxAutomatico = new System.Windows.Forms.GroupBox();
			this.textBoxAutomatico = new System.Windows.Forms.TextBox();
			this.buttonExaminarAutomatico = new System.Windows.Forms.Button();
			this.checkBoxAutomatico = new System.Windows.Forms.CheckBox();
			this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
			this.groupBoxMech.SuspendLayout();
			this.groupBoxNombre.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBoxAutomatico.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonAceptar
			// 
			this.buttonAceptar.Location = new System.Drawing.Point(90, 239);
			this.buttonAceptar.Name = "buttonAceptar";
			this.buttonAceptar.Size = new System.Drawing.Size(75, 32);
			this.buttonAceptar.TabIndex = 3;
			this.buttonAceptar.Text = "Aceptar";
			this.buttonAceptar.Click += new System.EventHandler(this.buttonAceptar_Click);
			// 
			// buttonCancelar
			// 
			this.buttonCancelar.Location = new System.Drawing.Point(170, 239);
			this.buttonCancelar.Name = "buttonCancelar";
			this.buttonCancelar.Size = new System.Drawing.Size(75, 32);
			this.buttonCancelar.TabIndex = 4;
			this.buttonCancelar.Text = "Cancelar";
			this.buttonCancelar.Click += new System.EventHandler(this.buttonCancelar_Click);
			// 
			// groupBoxMech
			// 
			this.groupBoxMech.Controls.Add(this.labelColor);
			this.groupBoxMech.Controls.Add(this.textBoxMech);
			this.groupBoxMech.Controls.Add(this.buttonExaminar);
			this.groupBoxMech.Location = new System.Drawing.Point(7, 121);
			this.groupBoxMech.Name = "groupBoxMech";
			this.groupBoxMech.Size = new System.Drawing.Size(349, 49);
			this.groupBoxMech.TabIndex = 21;
			this.groupBoxMech.TabStop = false;
			this.groupBoxMech.Text = "Mech del Jugador";
			// 
			// labelColor
			// 
			this.labelColor.BackColor = System.Drawing.Color.Blue;
			this.labelColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelColor.Location = new System.Drawing.Point(11, 16);
			this.labelColor.Name = "labelColor";
			this.labelColor.Size = new System.Drawing.Size(24, 23);
			this.labelColor.TabIndex = 22;
			this.labelColor.DoubleClick += new System.EventHandler(this.labelColor_DoubleClick);
			// 
			// textBoxMech
			// 
			this.textBoxMech.Location = new System.Drawing.Point(43, 18);
			this.textBoxMech.Name = "textBoxMech";
			this.textBoxMech.Size = new System.Drawing.Size(218, 20);
			this.textBoxMech.TabIndex = 2;
			this.textBoxMech.Tag = "";
			this.textBoxMech.Text = "";
			// 
			// buttonExaminar
			// 
			this.buttonExaminar.Location = new System.Drawing.Point(270, 14);
			this.buttonExaminar.Name = "buttonExaminar";
			this.buttonExaminar.Size = new System.Drawing.Size(70, 27);
			this.buttonExaminar.TabIndex = 21;
			this.buttonExaminar.Text = "Examinar";
			this.buttonExaminar.Click += new System.EventHandler(this.buttonExaminar_Click);
			// 
			// groupBoxNombre
			// 
			this.groupBoxNombre.Controls.Add(this.textBoxNombre);
			this.groupBoxNombre.Location = new System.Drawing.Point(7, 8);
			this.groupBoxNombre.Name = "groupBoxNombre";
			this.groupBoxNombre.Size = new System.Drawing.Size(349, 49);
			this.groupBoxNombre.TabIndex = 22;
			this.groupBoxNombre.TabStop = false;
			this.groupBoxNombre.Text = "Nombre del Jugador";
			// 
			// textBoxNombre
			// 
			this.textBoxNombre.Location = new System.Drawing.Point(43, 18);
			this.textBoxNombre.Name = "textBoxNombre";
			this.textBoxNombre.Size = new System.Drawing.Size(263, 20);
			this.textBoxNombre.TabIndex = 0;
			this.textBoxNombre.Tag = "";
			this.textBoxNombre.Text = "";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.textBoxIP);
			this.groupBox3.Location = new System.Drawing.Point(7, 64);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(349, 49);
			this.groupBox3.TabIndex = 23;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "IP del Servidor";
			// 
			// textBoxIP
			// 
			this.textBoxIP.Location = new System.Drawing.Point(43, 18);
			this.textBoxIP.Name = "textBoxIP";
			this.textBoxIP.Size = new System.Drawing.Size(263, 20);
			this.textBoxIP.TabIndex = 1;
			this.textBoxIP.Tag = "";
			this.textBoxIP.Text = "";
			// 
			// groupBoxAutomatico
			// 
			this.groupBoxAutomatico.Controls.Add(this.textBoxAutomatico);
			this.groupBoxAutomatico.Controls.Add(this.buttonExaminarAutomatico);
			this.groupBoxAutomatico.Enabled = false;
			this.groupBoxAutomatico.Location = new System.Drawing.Point(7, 179);
			this.groupBoxAutomatico.Name = "groupBoxAutomatico";
			this.groupBoxAutomatico.Size = new System.Drawing.Size(349, 49);
			this.groupBoxAutomatico.TabIndex = 23;
			this.groupBoxAutomatico.TabStop = false;
			// 
			// textBoxAutomatico
			// 
			this.textBoxAutomatico.Location = new System.Drawing.Point(43, 18);
			this.textBoxAutomatico.Name = "textBoxAutomatico";
			this.textBoxAutomatico.Size = new System.Drawing.Size(218, 20);
			this.textBoxAutomatico.TabIndex = 1;
			this.textBoxAutomatico.Tag = "";
			this.textBoxAutomatico.Text = "";
			// 
			// buttonExaminarAutomatico
			// 
			this.buttonExaminarAutomatico.Location = new System.Drawing.Point(270, 14);
			this.buttonExaminarAutomatico.Name = "buttonExaminarAutomatico";
			this.buttonExaminarAutomatico.Size = new System.Drawing.Size(70, 27);
			this.buttonExaminarAutomatico.TabIndex = 21;
			this.buttonExaminarAutomatico.Text = "Examinar";
			this.buttonExaminarAutomatico.Click += new System.EventHandler(this.buttonExaminarAutomatico_Click);
			// 
			// checkBoxAutomatico
			// 
			this.checkBoxAutomatico.Location = new System.Drawing.Point(18, 177);
			this.checkBoxAutomatico.Name = "checkBoxAutomatico";
			this.checkBoxAutomatico.Size = new System.Drawing.Size(124, 17);
			this.checkBoxAutomatico.TabIndex = 24;
			this.checkBoxAutomatico.Text = "Jugador Automatico";
			this.checkBoxAutomatico.CheckedChanged += new System.EventHandler(this.checkBoxAutomatico_CheckedChanged);
			// 
			// FormClienteNuevo
			// 
			this.AcceptButton = this.buttonAceptar;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(363, 280);
			this.Controls.Add(this.checkBoxAutomatico);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBoxNombre);
			this.Controls.Add(this.groupBoxMech);
			this.Controls.Add(this.buttonCancelar);
			this.Controls.Add(this.buttonAceptar);
			this.Controls.Add(this.groupBoxAutomatico);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormClienteNuevo";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Cliente Nuevo";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormClienteNuevo_Closing);
			this.groupBoxMech.ResumeLayout(false);
			this.groupBoxNombre.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBoxAutomatico.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Eventos

		/// <summary>
		/// Name, IP and executable are checked only before connecting, because after a connection
		/// those boxes are read-only. The mech file is checked and reloaded on every press, so
		/// another mech can be tried without reconnecting.
		/// </summary>
		private void buttonAceptar_Click(object sender, System.EventArgs e)
		{
			if (!conectado)
			{
				if (this.textBoxNombre.Text=="")
				{
					MessageBox.Show("Indique un nombre para el Jugador.");
					this.textBoxNombre.Focus();
					return;
				}
				if (this.textBoxIP.Text=="")
				{
					MessageBox.Show("Indique la dirección IP del Servidor.");
					this.textBoxIP.Focus();
					return;
				}
				if (this.checkBoxAutomatico.Checked)
				{
					if (this.textBoxAutomatico.Text=="" || !File.Exists(this.textBoxAutomatico.Text))
					{
						MessageBox.Show("Indique un fichero ejecutable para controlar el Mech.");
						this.textBoxAutomatico.Focus();
						return;
					}
				}
			}
			if (this.textBoxMech.Text=="" || !File.Exists(this.textBoxMech.Text))
			{
				MessageBox.Show("Indique el fichero del mech.");
				this.textBoxMech.Focus();
			}
			else
			{	
				mech = new Mech();
				mech = leerMech(this.textBoxMech.Text);
				if (mech == null)
					return;
				// The colour is applied after loading, since leerMech builds a new Mech.
				mech.ColorMech = this.labelColor.BackColor;

				if (!conectado)
				{
					/* SOLICITA LA CONEXION AL SERVIDOR */
					conectado = delegadoConectar(this.textBoxIP.Text);
					// A failed connection returns with conectado still false and the boxes still
					// editable.
					if (!conectado)
					{
						this.textBoxIP.Focus();
						return;
					}
					//UNA VEZ CONECTADO DESHABILITO TODAS LAS CAJAS Y RECOJO LA CONFIGURACION DE JUEGO DEL SERVIDOR
					this.textBoxIP.ReadOnly=true;
					this.textBoxNombre.ReadOnly=true;
					this.textBoxAutomatico.ReadOnly=true;
					this.checkBoxAutomatico.Enabled=false;
						
					/* DATOS DEL CLIENTE */
					if (!delegadoEnviarDatos(this.textBoxNombre.Text, this.labelColor.BackColor, checkBoxAutomatico.Checked, textBoxAutomatico.Text))
					{
						// The boxes stay read-only, but the next Aceptar reconnects and resends
						// from scratch.
						conectado = false;
						this.textBoxIP.Focus();
						return;
					}					
					configJuego = delegadoConfiguracion();
					if (configJuego == null)
					{
						conectado = false;
						this.textBoxIP.Focus();
						return;
					}
				}
				

				/* COMPROBACION DE LAS RESTRICCIONES DE JUEGO */
				if (!comprobarRestriccionesMech())
					return;

				/* RECUPERO EL SERVIDOR AL QUE ME TENGO QUE CONECTAR, PASO DE NUEVO EL CONTROL AL MENU DEL CLIENTE  */
				string temp;
				// The first address in the resolved list is used; the Servidor is built on the
				// general connection port.
				temp = Dns.Resolve(this.textBoxIP.Text).AddressList[0].ToString();
				Servidor s = new Servidor(temp,(int)puertosConexion.General);

				// The flag is set before Close so FormClienteNuevo_Closing skips the cancel
				// notice; acceptance is reported after the form has closed.
				mechEnviado=true;
				this.Close();
				delegadoAceptado(true, s, mech);				
			}
		}

		/// <summary>
		/// Scans every slot of every location. Weapons, ammunition and equipment, apart from
		/// Retroreactor, Radiador and Radiador Doble, need a code in ListaCodEquiposPermitidos. The
		/// first item not found asks OK/Cancel. Cancel returns false before anything is marked,
		/// leaving the mech unchanged. OK marks that item and each later one as hit without asking
		/// again.
		/// </summary>
		private bool comprobarEquiposMech()
		{
			bool primera = true;
			int i, j;
			for (i=0; i<mech.Slots.Length; i++)
				for (j=0; j<mech.Slots[i].Length; j++)
					if (mech.Slots[i][j].Clase==claseSlot.ARMA || mech.Slots[i][j].Clase==claseSlot.MUNICION || mech.Slots[i][j].Clase==claseSlot.EQUIPO)
						if (mech.Slots[i][j].Nombre!="Retroreactor" && mech.Slots[i][j].Nombre!="Radiador" && mech.Slots[i][j].Nombre!="Radiador Doble")
					{
						bool encontrado = false;
						// Linear search that stops at the first matching code.
						IEnumerator enume = configJuego.ListaCodEquiposPermitidos.GetEnumerator();
						while (enume.MoveNext()  && !encontrado)
						{
							ElementoListaEquipo equipo = (ElementoListaEquipo)enume.Current;
							if (mech.Slots[i][j].Codigo==equipo.codigo)
								encontrado=true;
						}
						if (!encontrado)
						{
							if (primera)
							{
								DialogResult respuesta = MessageBox.Show("El mech tiene equipos no permitidos.\n(Si continua, dichos equipos apareceran como impactados).\n¿Continuar?","Advertencia",MessageBoxButtons.OKCancel,MessageBoxIcon.Warning);
								if (respuesta==DialogResult.OK)
									primera=false;
								else
									return false;
							} //fin if el primero

							mech.Slots[i][j].Impactado=true;
							// A negative IndiceEquipo means the slot has no entry in mech.Equipo.
							if (mech.Slots[i][j].IndiceEquipo >= 0)
								mech.Equipo[mech.Slots[i][j].IndiceEquipo].Operativo=false;
							// Some items also carry a flag on the mech, which must be cleared
							// along with the slot. For DACM the flag depends on which torso
							// location, i, holds it.
							if (mech.Slots[i][j].Nombre=="Miómetro Triple Fuerza")
								mech.MiometroTripleFuerza = false;
							else if (mech.Slots[i][j].Nombre=="MASC")
								mech.MASC=false;
							else if (mech.Slots[i][j].Nombre=="DACM")
								if (i==(int)partesMech.TC) mech.DACMTC=false;
								else if (i==(int)partesMech.TI) mech.DACMTI=false;
								else if (i==(int)partesMech.TD) mech.DACMTD=false;
						}//fin del if de equipo no encontrado
					}//fin de if si es equipo y no es retroreactor o radiador				
			return true;
		}

		/// <summary>
		/// Checks tonnage, cost, combat value and then permitted equipment. The first failure shows
		/// a message and returns false. For example, MaxTonelaje 50 rejects a 55-ton mech, while
		/// MaxTonelaje 0 accepts any weight.
		/// </summary>
		private bool comprobarRestriccionesMech()
		{
			if (configJuego.MaxTonelaje > 0)
			{
				if (mech.Tons > configJuego.MaxTonelaje)
				{
					MessageBox.Show("El mech excede del peso máximo permitido.\nElija otro Mech.");
					return false;
				}
			}

			if (configJuego.MaxCoste > 0)
			{
				if (mech.CosteTotal > configJuego.MaxCoste)
				{
					MessageBox.Show("El mech excede del coste máximo permitido.\nElija otro Mech.");
					return false;
				}
			}

			if (configJuego.MaxValorCombate > 0)
			{
				if (mech.ValorCombate > configJuego.MaxValorCombate)
				{
					MessageBox.Show("El mech excede del valor de combate máximo permitido.\nElija otro Mech.");
					return false;
				}
			}
			
			if (configJuego.RestringirEquipos)
				if (!comprobarEquiposMech())
					return false;

			return true;
		}

		/// <summary>
		/// Closing only; FormClienteNuevo_Closing decides whether the subscribers are told of a
		/// cancellation.
		/// </summary>
		private void buttonCancelar_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Choosing a mech file immediately opens the colour dialog. Cancelling either dialog
		/// leaves the previous colour, or the previous path and colour, in place.
		/// </summary>
		private void buttonExaminar_Click(object sender, System.EventArgs e)
		{
			if (this.openFileDialog1.ShowDialog()==DialogResult.OK) /*Si el usuario selecciono el fichero*/
			{
				this.textBoxMech.Text=this.openFileDialog1.FileName;	   //Rellena el campo del texBox con el path del Mech
				this.labelColor.BackColor=leerColor(this.colorDialog1, this.labelColor.BackColor);//Leo el color del mech
			} 
		}

		private void labelColor_DoubleClick(object sender, System.EventArgs e)
		{
			this.labelColor.BackColor=leerColor(this.colorDialog1, this.labelColor.BackColor);
		}

		/// <summary>
		/// Runs on every close. It reports false only when a connection exists and no mech was
		/// sent; closing before connecting notifies nobody.
		/// </summary>
		private void FormClienteNuevo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (conectado && !mechEnviado)
				delegadoAceptado(false,null,null);
		}

		/// <summary>
		/// Enables the executable path box and its browse button together with the check box.
		/// </summary>
		private void checkBoxAutomatico_CheckedChanged(object sender, System.EventArgs e)
		{
			if (checkBoxAutomatico.Checked)
				this.groupBoxAutomatico.Enabled=true;
			else
				this.groupBoxAutomatico.Enabled=false;
		}

		/// <summary>
		/// Only fills in the path; whether the file exists is checked in buttonAceptar_Click.
		/// </summary>
		private void buttonExaminarAutomatico_Click(object sender, System.EventArgs e)
		{
			if (this.openFileDialog2.ShowDialog()==DialogResult.OK) /*Si el usuario selecciono el fichero*/
			{
				this.textBoxAutomatico.Text=this.openFileDialog2.FileName;	   //Rellena el campo del texBox con el path del archivo
			} 
		}
		#endregion
	}
}
