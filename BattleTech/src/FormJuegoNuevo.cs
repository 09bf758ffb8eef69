/*
 * Runs the new-game dialog. It shows one ControlJugadorNuevo row per player, stacked in a
 * scrolling panel, plus a map file path. On Aceptar it checks, stopping at the first problem, that
 * every row names a mech file, that each automatic player's program file exists, and that a map
 * path is given. It then reads each mech through DBReader, applies the tonnage, cost, combat-value
 * and equipment limits from configJuego, and reads the map through MAPReader. Only when all of
 * these succeed does it close and raise EventoJuegoNuevoAceptado. Read failures show a message and
 * yield null, so the user can correct the field and press Aceptar again.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
namespace BattleTech			
{	public class FormJuegoNuevo : System.Windows.Forms.Form	
	{
	    /// <summary>
	    /// Raised by buttonAceptar_Click after the form has closed. It carries the mechs, the map,
	    /// the automatic flags and the program paths, with the arrays indexed by player.
	    /// </summary>
	    public event delegadoJuegoNuevoAceptado EventoJuegoNuevoAceptado;
		private System.Windows.Forms.Button buttonAceptar;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxJugadores;
		private System.Windows.Forms.Panel panelMechs;
		/// <summary>
		/// One row per player; after the constructor or a rebuild in cambiarNumeroJugadores its
		/// length equals nJugadores.
		/// </summary>
		private ControlJugadorNuevo[] vectorControlesJugadoresNuevos;
		/// <summary>
		/// Filled in buttonAceptar_Click together with jugadorAutomatico and programaJugador; the
		/// three arrays are parallel, so index i is player i in each.
		/// </summary>
		private Mech[] vectorMechs;
		private bool[] jugadorAutomatico;
		private string[] programaJugador;
		private Mapa mapaJuego;
		/// <summary>
		/// Player count; cambiarNumeroJugadores only changes it to a value of 2 or more that
		/// differs from the current one.
		/// </summary>
		private int nJugadores;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel panelMapa;
		private System.Windows.Forms.Button buttonCancelar;
		private System.Windows.Forms.Button buttonExaminar;
		public System.Windows.Forms.TextBox textBoxMapa;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		/// <summary>
		/// Source of the limits read by comprobarRestriccionesMechs and of the permitted equipment
		/// codes read by comprobarEquiposMechs.
		/// </summary>
		private DatosConfiguracion configJuego;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormJuegoNuevo(int numJugadores, ref DatosConfiguracion config)
		{
			InitializeComponent();

			openFileDialog1.Title="Indique el fichero del Mapa";
			openFileDialog1.Filter="Archivos de Map Editor (*.bme)|*.bme|" +"Todos los archivos (*.*)|*.*";
			openFileDialog1.RestoreDirectory=false;

			Point punto=new Point(14,5);
			// Vertical step between rows: player i sits at y = 5 + 120*i, so player 2 lands at
			// (14,245). panelMechs auto-scrolls to show rows beyond its 251-pixel height.
			int incY=120;

			nJugadores=numJugadores;
			configJuego=config;
			textBoxJugadores.Text=nJugadores.ToString();

			vectorControlesJugadoresNuevos=new ControlJugadorNuevo[nJugadores];
			for (int i=0; i<nJugadores;i++)
				{vectorControlesJugadoresNuevos[i]=new ControlJugadorNuevo(i);
				vectorControlesJugadoresNuevos[i].Location=
															new Point(punto.X,punto.Y+incY*i);
				panelMechs.Controls.Add(vectorControlesJugadoresNuevos[i]);
				}
		}

		/// <summary>
		/// Returns the mech read by DBReader, or null after a message box for any exception.
		/// buttonAceptar_Click treats null as a read failure for that player.
		/// </summary>
		private Mech leerMech(string fichero)
			{Mech mechProv=new Mech();		//Devolvemos un mech leido de fichero
			DBReader dbReader=new DBReader();
			try
				{mechProv=dbReader.read(fichero);
			   }
			catch (System.IO.FileNotFoundException)//Error si no esta el fichero
				{MessageBox.Show("El fichero especificado no existe." + 
					"\nIndique otro fichero o vuelva a intentarlo.",
					"Error",MessageBoxButtons.OK,MessageBoxIcon.Question);
				mechProv=null;
				}
			catch (System.IO.EndOfStreamException)
				{MessageBox.Show("Error de fin de fichero." + 
					"\nIndique otro fichero.",
					"Error",MessageBoxButtons.OK,MessageBoxIcon.Question);
				mechProv=null;
				}
			catch (System.IO.IOException io)//Error de Entrada/Salida de Fichero
				{MessageBox.Show("Error de E/S:\n" + io.Message +
					"\nIndique otro fichero.",
					"Error",MessageBoxButtons.OK,MessageBoxIcon.Question);
				mechProv=null;
				}
			catch (MiException m)  //Mi Excepcion de formato incorrecto
				{MessageBox.Show(m.Message +
					"\nFichero no válido. Indique otro fichero.",
					"Error",MessageBoxButtons.OK,MessageBoxIcon.Question);
				mechProv=null;
				}
			catch (Exception e)     //Otras posibles excepciones
				{MessageBox.Show("Fallo no tratado:\n" + e.Message +
					"\nIndique otro fichero.",
					"Error",MessageBoxButtons.OK,MessageBoxIcon.Question);
				mechProv=null;
				}

			return mechProv;
			}

		/// <summary>
		/// Same contract as leerMech, but for the map. The button pressed in the OKCancel boxes is
		/// not read, so any failure returns null.
		/// </summary>
		private Mapa leerMapa(string fichero)
			{MAPReader mapaReader=new MAPReader();//Leer el Mapa de Fichero
			Mapa mapaProv=new Mapa(0,0);
			try
				{mapaProv=mapaReader.read(fichero);	
			   }
			catch (System.IO.FileNotFoundException)//Error si no esta el fichero
				{MessageBox.Show("El fichero especificado no existe." + 
					"\nIndique otro fichero o vuelva a intentarlo.",
					"Error",MessageBoxButtons.OKCancel,MessageBoxIcon.Question);
				mapaProv=null;
				}
			catch (System.IO.EndOfStreamException)
				{MessageBox.Show("Error de fin de fichero." + 
					"\nIndique otro fichero.",
					"Error",MessageBoxButtons.OKCancel,MessageBoxIcon.Question);
				mapaProv=null;
				}
			catch (System.IO.IOException io)//Error de Entrada/Salida de Fichero
				{MessageBox.Show("Error de E/S:\n" + io.Message +
					"\nIndique otro fichero.",
					"Error",MessageBoxButtons.OKCancel,MessageBoxIcon.Question);
				mapaProv=null;
				}
			catch (MiException m)  //Mi Excepcion de formato incorrecto
				{MessageBox.Show(m.Message +
					"\nFichero no válido. Indique otro fichero.",
					"Error",MessageBoxButtons.OK,MessageBoxIcon.Question);
				mapaProv=null;
				}
			catch (Exception e)     //Otras posibles excepciones
				{MessageBox.Show("Fallo no tratado:\n" + e.Message +
					"\nIndique otro fichero.",
					"Error",MessageBoxButtons.OKCancel,MessageBoxIcon.Question);
				mapaProv=null;
				}

			return mapaProv;
			}
		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormJuegoNuevo));
			this.textBoxJugadores = new System.Windows.Forms.TextBox();
			this.panelMechs = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.panelMapa = new System.Windows.Forms.Panel();
			this.buttonExaminar = new System.Windows.Forms.Button();
			this.textBoxMapa = new System.Windows.Forms.TextBox();
			this.buttonAceptar = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonCancelar = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.panelMapa.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxJugadores
			// 
			this.textBoxJugadores.Location = new System.Drawing.Point(159, 6);
			this.textBoxJugadores.Name = "textBoxJugadores";
			this.textBoxJugadores.Size = new System.Drawing.Size(40, 20);
			this.textBoxJugadores.TabIndex = 10;
			this.textBoxJugadores.Tag = "";
			this.textBoxJugadores.Text = "";
			this.textBoxJugadores.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textBoxJugadores.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxJugadores_KeyPress);
			this.textBoxJugadores.Validated += new System.EventHandler(this.textBoxJugadores_Validated);
			// 
			// panelMechs
			// 
			this.panelMechs.AutoScroll = true;
			this.panelMechs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelMechs.Location = new System.Drawing.Point(16, 15);
			this.panelMechs.Name = "panelMechs";
			this.panelMechs.Size = new System.Drawing.Size(352, 251);
			this.panelMechs.TabIndex = 12;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(27, 270);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 16);
			this.label3.TabIndex = 15;
			this.label3.Text = "Mapa";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelMapa
			// 
			this.panelMapa.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelMapa.Controls.Add(this.buttonExaminar);
			this.panelMapa.Controls.Add(this.textBoxMapa);
			this.panelMapa.Location = new System.Drawing.Point(16, 279);
			this.panelMapa.Name = "panelMapa";
			this.panelMapa.Size = new System.Drawing.Size(352, 47);
			this.panelMapa.TabIndex = 14;
			// 
			// buttonExaminar
			// 
			this.buttonExaminar.Location = new System.Drawing.Point(255, 11);
			this.buttonExaminar.Name = "buttonExaminar";
			this.buttonExaminar.Size = new System.Drawing.Size(71, 25);
			this.buttonExaminar.TabIndex = 3;
			this.buttonExaminar.Text = "Examinar";
			this.buttonExaminar.Click += new System.EventHandler(this.buttonExaminar_Click);
			// 
			// textBoxMapa
			// 
			this.textBoxMapa.Location = new System.Drawing.Point(21, 13);
			this.textBoxMapa.Name = "textBoxMapa";
			this.textBoxMapa.Size = new System.Drawing.Size(224, 20);
			this.textBoxMapa.TabIndex = 2;
			this.textBoxMapa.Text = "";
			// 
			// buttonAceptar
			// 
			this.buttonAceptar.Location = new System.Drawing.Point(109, 336);
			this.buttonAceptar.Name = "buttonAceptar";
			this.buttonAceptar.Size = new System.Drawing.Size(75, 32);
			this.buttonAceptar.TabIndex = 16;
			this.buttonAceptar.Text = "Aceptar";
			this.buttonAceptar.Click += new System.EventHandler(this.buttonAceptar_Click);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(27, 7);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(180, 18);
			this.label2.TabIndex = 17;
			this.label2.Text = " Número de Jugadores:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonCancelar
			// 
			this.buttonCancelar.Location = new System.Drawing.Point(196, 336);
			this.buttonCancelar.Name = "buttonCancelar";
			this.buttonCancelar.Size = new System.Drawing.Size(75, 32);
			this.buttonCancelar.TabIndex = 18;
			this.buttonCancelar.Text = "Cancelar";
			this.buttonCancelar.Click += new System.EventHandler(this.buttonCancelar_Click);
			// 
			// FormJuegoNuevo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(386, 376);
			this.Controls.Add(this.textBoxJugadores);
			this.Controls.Add(this.buttonCancelar);
			this.Controls.Add(this.buttonAceptar);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.panelMapa);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.panelMechs);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormJuegoNuevo";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Juego Nuevo";
			this.panelMapa.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonAceptar_Click(object sender, System.EventArgs e)
			{bool faltaDato=false;
			// The loop stops at the first row with missing data, so each click shows at most one
			// message and focuses that field.
			for (int i=0;i<nJugadores && !faltaDato;i++)
				if (vectorControlesJugadoresNuevos[i].textBoxNombre.Text=="")
					{MessageBox.Show("Indique el fichero del Mech del Jugador " +	
										i.ToString() + ".");
					vectorControlesJugadoresNuevos[i].textBoxNombre.Focus();
					faltaDato=true;
					}
				else if (vectorControlesJugadoresNuevos[i].checkBoxAutomatico.Checked)
					{if ((vectorControlesJugadoresNuevos[i].textBoxAutomatico.Text=="")
						|| (!System.IO.File.Exists(vectorControlesJugadoresNuevos[i].textBoxAutomatico.Text)))
						{MessageBox.Show("Indique un fichero ejecutable para controlar" +
									" el Mech del Jugador " + i.ToString() + ".");
					vectorControlesJugadoresNuevos[i].textBoxAutomatico.Focus();
					faltaDato=true;
						}
					}
			// The map path is checked only after every player row has passed.
			if (!faltaDato)
				if (textBoxMapa.Text=="")
					{MessageBox.Show("Indique el fichero del mapa.");
					textBoxMapa.Focus();
					faltaDato=true;
					}
			if (!faltaDato)
				{vectorMechs=new Mech[nJugadores];
				jugadorAutomatico=new bool[nJugadores];
				programaJugador=new string[nJugadores];
				bool errorLectura=false;
				// Reading stops at the first mech that fails; that row's file name is cleared and
				// nothing is raised. A later click rereads every mech from scratch.
				for (int i=0; (i<nJugadores)&(!errorLectura);i++)
					{vectorMechs[i]=leerMech(vectorControlesJugadoresNuevos[i].textBoxNombre.Text);
					if (vectorMechs[i]!=null)
						{vectorMechs[i].ColorMech=vectorControlesJugadoresNuevos[i].labelColor.BackColor;
						jugadorAutomatico[i]=vectorControlesJugadoresNuevos[i].checkBoxAutomatico.Checked;
						programaJugador[i]=vectorControlesJugadoresNuevos[i].textBoxAutomatico.Text;
						}
					else
						{vectorControlesJugadoresNuevos[i].textBoxNombre.Text="";
						vectorControlesJugadoresNuevos[i].textBoxNombre.Focus();
						errorLectura=true;
						}
					}
				if (!errorLectura)
					{//Comprobar Configuracion
					bool flagConfig=false;
					// The limits are checked before the map is read, so a rejected mech means the
					// map file is never opened.
					if (!comprobarRestriccionesMechs())
						flagConfig=true;
					if (!flagConfig)
						{mapaJuego=leerMapa(textBoxMapa.Text);
						// The form closes before the event fires, and only when the map was read.
						if (mapaJuego!=null)
							{this.Close();
							//Se Crea un Juego y EMPIEZA
							EventoJuegoNuevoAceptado(vectorMechs,mapaJuego,
												jugadorAutomatico,programaJugador);	
							}
						else
							{textBoxMapa.Text="";
							textBoxMapa.Focus();
							}
						}
					}
				}
			}

		/// <summary>
		/// For each mech, walks every slot of every location. Weapons, ammunition and equipment
		/// count unless named Retroreactor, Radiador or Radiador Doble. A slot counts as permitted
		/// if its Codigo matches any code in ListaCodEquiposPermitidos. For each non-permitted
		/// slot, the mech is changed in place: the slot is marked hit, the linked Equipo entry
		/// becomes non-operative, and the matching special flag is cleared. The DACM flag cleared
		/// depends on which torso location j is. Cancel on the warning returns false.
		/// </summary>
		private bool comprobarEquiposMechs()
			{for (int i=0;i<vectorMechs.Length;i++)
				{bool flagWP=true;
				for (int j=0;j<vectorMechs[i].Slots.Length;j++)
					{for (int k=0;k<vectorMechs[i].Slots[j].Length;k++)
						//Si el slot es de algún equipo
						if ((vectorMechs[i].Slots[j][k].Clase==claseSlot.ARMA)
						||(vectorMechs[i].Slots[j][k].Clase==claseSlot.MUNICION)
						||(vectorMechs[i].Slots[j][k].Clase==claseSlot.EQUIPO))
							//y es un equipo especial
							if ((vectorMechs[i].Slots[j][k].Nombre!="Retroreactor")
							&(vectorMechs[i].Slots[j][k].Nombre!="Radiador")
							&(vectorMechs[i].Slots[j][k].Nombre!="Radiador Doble"))
								{bool permitido=false;
								// Linear search over the permitted list; it stops as soon as a
								// code matches.
								IEnumerator ie=configJuego.ListaCodEquiposPermitidos.
																		GetEnumerator();
								//Se busca en la lista de permitidos
								while (ie.MoveNext() && !permitido)
									{ElementoListaEquipo elemento = 
										(ElementoListaEquipo)(ie.Current);
									if (vectorMechs[i].Slots[j][k].Codigo==
										elemento.codigo)
										permitido=true;
									}
								//Si no lo encuentra
								if (!permitido)
									{if (flagWP)
										{DialogResult resultado=MessageBox.Show
												("El mech nº " + (i+1).ToString() +
												" tiene equipos no permitidos." + 
												"\n(Si continua, dichos equipos " +
												"apareceran como impactados)." + 
												"\n¿Continuar?","Advertencia",
												MessageBoxButtons.OKCancel,
												MessageBoxIcon.Warning);
										// OK clears flagWP, so the user is asked once per mech;
										// later non-permitted slots on the same mech are marked
										// without asking.
										if (resultado==DialogResult.OK)
											flagWP=false;
										else 
											return false;
										}
									vectorMechs[i].Slots[j][k].Impactado=true;
									// A negative IndiceEquipo means the slot has no Equipo entry
									// to disable.
									if (vectorMechs[i].Slots[j][k].IndiceEquipo>=0)
										vectorMechs[i].
										Equipo[vectorMechs[i].Slots[j][k].IndiceEquipo].
										Operativo=false;
									if (vectorMechs[i].Slots[j][k].Nombre=="Miómetro Triple Fuerza")
										vectorMechs[i].MiometroTripleFuerza=false;
									else if (vectorMechs[i].Slots[j][k].Nombre=="MASC")
										vectorMechs[i].MASC=false;
									else if (vectorMechs[i].Slots[j][k].Nombre=="DACM")
										if (j==(int)partesMech.TC)
											vectorMechs[i].DACMTC=false;
										else if (j==(int)partesMech.TI)
											vectorMechs[i].DACMTI=false;
										else if (j==(int)partesMech.TD)
											vectorMechs[i].DACMTD=false;
									}
								}
					}
				}
			return true;
			}

		//Comprueba las restricciones reales de la configuracion
		private bool comprobarRestriccionesMechs()
			{//Peso
			// A limit of 0 or less turns its check off. Checks run in order weight, cost, combat
			// value, equipment, and the first mech over any limit ends with false. These messages
			// number mechs from 1, unlike the 0-based numbers in buttonAceptar_Click.
			if (configJuego.MaxTonelaje>0)
				for (int i=0;i<vectorMechs.Length;i++)
					if (vectorMechs[i].Tons>configJuego.MaxTonelaje)
						{MessageBox.Show("El mech nº " + (i+1).ToString() + 
							" excede del peso máximo permitido." +
							"\nElija otro Mech.");
						return false;
						}
			//Coste
			if (configJuego.MaxCoste>0)
				for (int i=0;i<vectorMechs.Length;i++)
					if (vectorMechs[i].CosteTotal>configJuego.MaxCoste)
						{MessageBox.Show("El mech nº " + (i+1).ToString() + 
							" excede del coste máximo permitido." +
							"\nElija otro Mech.");
						return false;
						}
			//Valor de combate
			if (configJuego.MaxValorCombate>0)
				for (int i=0;i<vectorMechs.Length;i++)
					if (vectorMechs[i].ValorCombate>configJuego.MaxValorCombate)
						{MessageBox.Show("El mech nº " + (i+1).ToString() + 
							" excede del valor de combate máximo permitido." +
							"\nElija otro Mech.");
						return false;
						}
			//Equipos de la lista por tipos
			if (configJuego.RestringirEquipos)
				if (!comprobarEquiposMechs())
					return false;	
		
			return true;
			}

		/// <summary>
		/// Parses the player-count box. A non-number or a value under 2 shows a message and clears
		/// the box. A valid new value discards all rows and builds empty ones: for example, typing
		/// 3 with 2 players gives three blank rows and loses what was entered.
		/// </summary>
		private void cambiarNumeroJugadores()
			{//Leer numero de jugadores
			// This default is never used: a failed parse returns early.
			int nJugs=2;
			try
				{nJugs=System.Convert.ToInt32(textBoxJugadores.Text);
				}
			catch (System.Exception)//Error si no es un numero (o no cabe en un int)
				{MessageBox.Show("Introduzca un número entero mayor o igual a 2.");
				textBoxJugadores.Clear();
				return;
				}
			//Si se introduce un numero no valido
			if (nJugs<2)//Como mínimo dos jugadores
				{MessageBox.Show("Introduzca un número entero mayor o igual a 2.");
				textBoxJugadores.Clear();
				}
			else if (nJugs!=nJugadores) //Solo se cambia si es diferente
				{//Cambiar numero de jugadores
				nJugadores=nJugs;

				Point punto=new Point(14,5);
				int incY=120;

				// The old rows are disposed before the panel is cleared, then rebuilt with the
				// same layout as the constructor.
				foreach (ControlJugadorNuevo control in vectorControlesJugadoresNuevos)
					control.Dispose();
				panelMechs.Controls.Clear();
				vectorControlesJugadoresNuevos=new ControlJugadorNuevo[nJugadores];
				for (int i=0; i<nJugadores;i++)
					{vectorControlesJugadoresNuevos[i]=new ControlJugadorNuevo(i);
					vectorControlesJugadoresNuevos[i].Location=
															new Point(punto.X,punto.Y+incY*i);
					panelMechs.Controls.Add(vectorControlesJugadoresNuevos[i]);
					}
				}
			}

		/// <summary>
		/// Runs when focus leaves the box. After an Enter already applied the same value, this call
		/// changes nothing because nJugs equals nJugadores.
		/// </summary>
		private void textBoxJugadores_Validated(object sender, System.EventArgs e)
			{cambiarNumeroJugadores();
			}

		/// <summary>
		/// Enter applies the count at once, without leaving the box.
		/// </summary>
		private void textBoxJugadores_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
			{if (e.KeyChar=='\r')
				cambiarNumeroJugadores();
			}

		/// <summary>
		/// Closes without raising the event, so no game is created.
		/// </summary>
		private void buttonCancelar_Click(object sender, System.EventArgs e)
			{this.Close();
			}

		/// <summary>
		/// Only copies the chosen path; the map is not read until Aceptar, and a Cancel leaves the
		/// box unchanged.
		/// </summary>
		private void buttonExaminar_Click(object sender, System.EventArgs e)
			{if (openFileDialog1.ShowDialog()==DialogResult.OK)
				textBoxMapa.Text=openFileDialog1.FileName;
			}
		}
	}
