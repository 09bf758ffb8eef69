/*
 * Builds the movement-phase panel for one mech from an EstadoMech: the origin hex and facing, a
 * movement-type list and a scrollable column of 50 step rows. The constructor formats the origin
 * and enables only the first step row. Choosing a movement type in
 * comboBoxMov_SelectionChangeCommitted then unlocks the destination, the MASC box and the step
 * panel, and fills every step combo. After that, cambioCombo passes enablement down the rows: each
 * chosen step turns on the next row, and an empty choice turns off all rows below it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BattleTech
{
	/// <summary>
	/// Summary description for ControlMovimiento.
	/// </summary>
	public class ControlMovimiento : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.GroupBox groupMov;
		public System.Windows.Forms.ComboBox comboBoxLadoDestino;
		public System.Windows.Forms.TextBox textBoxDestino;
		public System.Windows.Forms.TextBox textBoxOrigen;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.ComboBox comboBoxMov;
		private System.Windows.Forms.Label label4;
		public System.Windows.Forms.ComboBox comboBoxLadoOrigen;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// Copied from the state in the constructor. When false, the last option ("Levantarse") is
		/// removed from every step list.
		/// </summary>
		private bool puedeLevantarse;
		public System.Windows.Forms.CheckBox checkBoxMasc;
		/// <summary>
		/// Enables the MASC checkbox only while "Correr" is selected.
		/// </summary>
		private bool mechConMasc;
		/// <summary>
		/// The step rows, in display order. Each handler finds the row that fired by a linear
		/// search over this array.
		/// </summary>
		public ControlPaso[] vectorPasos;
		/// <summary>
		/// Loop bound used by every handler; it must equal the length of vectorPasos.
		/// </summary>
		private int tamVecPasos;
		private System.Windows.Forms.Panel panelPasos;
		private System.Windows.Forms.Label labelPasos;
		/// <summary>
		/// Top-left position of the first step row inside panelPasos.
		/// </summary>
		static private System.Drawing.Point posInicial=new Point(8,17);
		/// <summary>
		/// Vertical distance in pixels between consecutive step rows.
		/// </summary>
		static private int incrementoY=33;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ControlMovimiento(EstadoMech estado)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			mechConMasc=estado.mech.MASC;
			puedeLevantarse=estado.puedeLevantarse;

			// Damos valor a los pasos en el Panel
			vectorPasos=new ControlPaso[50];
			// Keeps the loop bound equal to the array size allocated just above.
			tamVecPasos=50;

			for(int i=0;i<tamVecPasos;i++)
			{
				// Rows are numbered from 1, so the row at index 0 shows "1º".
				vectorPasos[i]=new ControlPaso(i+1);
				// Stacks the rows: y = 17 + i*33. The third row (i=2) goes at y=83.
				vectorPasos[i].Location=new Point(posInicial.X,posInicial.Y+i*incrementoY);
				// Solo el primero sale activo
				if(i!=0) vectorPasos[i].Enabled=false;
				else
					// Añadimos el método de callback al cambio de selección
					vectorPasos[i].comboBoxPaso.SelectedIndexChanged+=new EventHandler(cambioCombo);
				// Añadimos el paso al panel
				panelPasos.Controls.Add(vectorPasos[i]);
			}

			// Establecemos los posibles tipos de movimiento
			comboBoxMov.Items.Clear();
			// Always added first, so index 0 is the default selected at the end of the
			// constructor.
			comboBoxMov.Items.Add("Inmovil");
			// Each option appears only when the state gives it a positive value, so a mech with no
			// jump points never sees "Saltar".
			if(estado.andarActual > 0) comboBoxMov.Items.Add("Andar");
			if(estado.correrActual > 0) comboBoxMov.Items.Add("Correr");
			if(estado.saltarActual > 0) comboBoxMov.Items.Add("Saltar");


			// Rellenamos los campos con los datos del estado
			string origen="";
			
			// Columna
			if(estado.columnaMapa<9) origen+="0";
			// Column and row are 0-based in the state but shown 1-based and padded to two digits.
			// For example, column 4 and row 11 give "05" + "12" = "0512".
			origen+=Convert.ToString(estado.columnaMapa+1);
			// Fila
			if(estado.filaMapa<9) origen+="0";
			origen+=Convert.ToString(estado.filaMapa+1);
			// Estableciendo las casillas
			textBoxOrigen.Text=origen;
			// The destination starts equal to the origin and stays locked until a movement other
			// than "Inmovil" is chosen.
			textBoxDestino.Text=origen;

			textBoxDestino.Enabled=false;
			// ladoHex is used as a 0-based index into the six facings "1" to "6", so it must lie
			// in 0 to 5.
			comboBoxLadoOrigen.SelectedItem=comboBoxLadoOrigen.Items[estado.ladoHex];
			comboBoxLadoDestino.SelectedItem=comboBoxLadoDestino.Items[estado.ladoHex];
			comboBoxLadoDestino.Enabled=false;
			
			// Damos movimiento por defecto
			comboBoxMov.SelectedItem=comboBoxMov.Items[0];
			// Desactivamos anulamos la selección de pasos
			panelPasos.Enabled=false;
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupMov = new System.Windows.Forms.GroupBox();
			this.checkBoxMasc = new System.Windows.Forms.CheckBox();
			this.comboBoxLadoDestino = new System.Windows.Forms.ComboBox();
			this.textBoxDestino = new System.Windows.Forms.TextBox();
			this.textBoxOrigen = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxMov = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.comboBoxLadoOrigen = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.panelPasos = new System.Windows.Forms.Panel();
			this.labelPasos = new System.Windows.Forms.Label();
			this.groupMov.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupMov
			// 
			this.groupMov.Controls.Add(this.checkBoxMasc);
			this.groupMov.Controls.Add(this.comboBoxLadoDestino);
			this.groupMov.Controls.Add(this.textBoxDestino);
			this.groupMov.Controls.Add(this.textBoxOrigen);
			this.groupMov.Controls.Add(this.label3);
			this.groupMov.Controls.Add(this.label2);
			this.groupMov.Controls.Add(this.comboBoxMov);
			this.groupMov.Controls.Add(this.label4);
			this.groupMov.Controls.Add(this.comboBoxLadoOrigen);
			this.groupMov.Controls.Add(this.label7);
			this.groupMov.Controls.Add(this.label6);
			this.groupMov.Controls.Add(this.labelPasos);
			this.groupMov.Controls.Add(this.panelPasos);
			this.groupMov.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupMov.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupMov.Location = new System.Drawing.Point(0, 0);
			this.groupMov.Name = "groupMov";
			this.groupMov.Size = new System.Drawing.Size(233, 360);
			this.groupMov.TabIndex = 3;
			this.groupMov.TabStop = false;
			this.groupMov.Text = "Fase de Movimiento";
			// 
			// checkBoxMasc
			// 
			this.checkBoxMasc.Enabled = false;
			this.checkBoxMasc.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxMasc.Location = new System.Drawing.Point(6, 85);
			this.checkBoxMasc.Name = "checkBoxMasc";
			this.checkBoxMasc.Size = new System.Drawing.Size(84, 14);
			this.checkBoxMasc.TabIndex = 13;
			this.checkBoxMasc.Text = "Usar MASC";
			//
			// comboBoxLadoDestino
			// 
			this.comboBoxLadoDestino.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLadoDestino.Enabled = false;
			this.comboBoxLadoDestino.Items.AddRange(new object[] {
																	 "1",
																	 "2",
																	 "3",
																	 "4",
																	 "5",
																	 "6"});
			this.comboBoxLadoDestino.Location = new System.Drawing.Point(185, 39);
			this.comboBoxLadoDestino.Name = "comboBoxLadoDestino";
			this.comboBoxLadoDestino.Size = new System.Drawing.Size(42, 22);
			this.comboBoxLadoDestino.TabIndex = 11;
			// 
			// textBoxDestino
			// 
			this.textBoxDestino.Enabled = false;
			this.textBoxDestino.Location = new System.Drawing.Point(99, 39);
			this.textBoxDestino.Name = "textBoxDestino";
			this.textBoxDestino.Size = new System.Drawing.Size(48, 20);
			this.textBoxDestino.TabIndex = 3;
			this.textBoxDestino.Text = "";
			this.textBoxDestino.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// textBoxOrigen
			// 
			this.textBoxOrigen.Enabled = false;
			this.textBoxOrigen.Location = new System.Drawing.Point(99, 17);
			this.textBoxOrigen.Name = "textBoxOrigen";
			this.textBoxOrigen.Size = new System.Drawing.Size(48, 20);
			this.textBoxOrigen.TabIndex = 2;
			this.textBoxOrigen.Text = "";
			this.textBoxOrigen.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(4, 39);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(103, 16);
			this.label3.TabIndex = 1;
			this.label3.Text = "Hexágono Destino:";
			this.label3.TextAlign = ContentAlignment.BottomLeft;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(4, 17);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(97, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "Hexágono Origen:";
			this.label2.TextAlign = ContentAlignment.BottomLeft;
			// 
			// comboBoxMov
			// 
			this.comboBoxMov.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMov.Location = new System.Drawing.Point(99, 62);
			this.comboBoxMov.Name = "comboBoxMov";
			this.comboBoxMov.Size = new System.Drawing.Size(128, 22);
			this.comboBoxMov.TabIndex = 6;
			this.comboBoxMov.SelectionChangeCommitted += new System.EventHandler(this.comboBoxMov_SelectionChangeCommitted);
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(4, 62);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 16);
			this.label4.TabIndex = 4;
			this.label4.Text = "Tipo Movimiento:";
			this.label4.TextAlign = ContentAlignment.BottomLeft;
			// 
			// comboBoxLadoOrigen
			// 
			this.comboBoxLadoOrigen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLadoOrigen.Enabled = false;
			this.comboBoxLadoOrigen.Items.AddRange(new object[] {
																	"1",
																	"2",
																	"3",
																	"4",
																	"5",
																	"6"});
			this.comboBoxLadoOrigen.Location = new System.Drawing.Point(185, 16);
			this.comboBoxLadoOrigen.Name = "comboBoxLadoOrigen";
			this.comboBoxLadoOrigen.Size = new System.Drawing.Size(42, 22);
			this.comboBoxLadoOrigen.TabIndex = 10;
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label7.Location = new System.Drawing.Point(153, 40);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(37, 16);
			this.label7.TabIndex = 9;
			this.label7.Text = "Lado:";
			this.label7.TextAlign = ContentAlignment.BottomLeft;
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(153, 17);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(37, 16);
			this.label6.TabIndex = 8;
			this.label6.Text = "Lado:";
			this.label6.TextAlign = ContentAlignment.BottomLeft;
			// 
			// panelPasos
			// 
			this.panelPasos.AutoScroll = true;
			this.panelPasos.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPasos.Enabled = false;
			this.panelPasos.Location = new System.Drawing.Point(8, 112);
			this.panelPasos.Name = "panelPasos";
			this.panelPasos.Size = new System.Drawing.Size(216, 240);
			this.panelPasos.TabIndex = 14;
			// 
			// labelPasos
			// 
			this.labelPasos.Enabled = false;
			this.labelPasos.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelPasos.Location = new System.Drawing.Point(17, 104);
			this.labelPasos.Name = "labelPasos";
			this.labelPasos.Size = new System.Drawing.Size(121, 16);
			this.labelPasos.TabIndex = 15;
			this.labelPasos.Text = "Ruta a Seguir (Pasos)";
			this.labelPasos.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ControlMovimiento
			// 
			this.Controls.Add(this.groupMov);
			this.Name = "ControlMovimiento";
			this.Size = new System.Drawing.Size(233, 360);
			this.groupMov.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		// Métodos de los eventos de los pasos...
		private void ControlPaso_LocationChanged(object sender, System.EventArgs e)
		{
			// Puts the sending row back at its fixed slot, indice*33 below posInicial.
			ControlPaso pasoActual=(ControlPaso)sender;
			// Localizamos el indice en el Vector de Pasos...
			bool encontrado=false;
			int indice=-1;
			for(int i=0;i<tamVecPasos && !encontrado; i++)
				if(vectorPasos[i]==pasoActual) { encontrado=true;  indice=i; }

			if(encontrado)
			{
				// Deshabilitamos la llamada mientras cambiamos la posición
				vectorPasos[indice].LocationChanged-=new EventHandler(ControlPaso_LocationChanged);
				vectorPasos[indice].Location=new Point(posInicial.X,posInicial.Y+indice*incrementoY);
				vectorPasos[indice].LocationChanged+=new EventHandler(ControlPaso_LocationChanged);
			}				
		}
		private void cambioCombo(object sender, System.EventArgs e)
		{

			// Obtenemos el comboBox desde donde provino el evento (por su indice y el ControlPaso)
			ComboBox comboPasoActual=(ComboBox)sender;
			bool encontrado=false;
			int indice=-1;
			for(int i=0;i<tamVecPasos && !encontrado; i++) 
				if(vectorPasos[i].comboBoxPaso==comboPasoActual) { encontrado=true; indice=i; }
			
			if(encontrado)
			{
				// "Levantarse" turns the row's small label into "Lado", which asks for a facing.
				// Every other choice shows "X".
				if(vectorPasos[indice].comboBoxPaso.SelectedItem!=null && (string)vectorPasos[indice].comboBoxPaso.SelectedItem=="Levantarse")
					vectorPasos[indice].labelPaso.Text="Lado";
				else
					vectorPasos[indice].labelPaso.Text="X";

				// Distintos comportamientos posibles...
				// Si "" o "Cuerpo a Tierra" no damos distancia
				if(vectorPasos[indice].comboBoxPaso.SelectedItem!=null)
					if((string)vectorPasos[indice].comboBoxPaso.SelectedItem=="" || (string)vectorPasos[indice].comboBoxPaso.SelectedItem=="Cuerpo a Tierra")
					{
						// An empty choice or "Cuerpo a Tierra" takes no value. Only "Cuerpo a
						// Tierra" also clears the text already entered.
						vectorPasos[indice].textBoxPaso.Enabled=false;
						if((string)vectorPasos[indice].comboBoxPaso.SelectedItem=="Cuerpo a Tierra")
							vectorPasos[indice].textBoxPaso.Text="";
					}
					else
						vectorPasos[indice].textBoxPaso.Enabled=true;

				// Solo si el ultimo introducido no es ""
				if(indice!=tamVecPasos-1)
					if(vectorPasos[indice].comboBoxPaso.SelectedItem!=null && (string)vectorPasos[indice].comboBoxPaso.SelectedItem=="") 
					{
						// An empty step ends the route, so every later row is disabled and loses
						// its handler.
						for(int i=indice+1;i<tamVecPasos; i++)
						{
							vectorPasos[i].Enabled=false;
							// Deshabilitamos el método en este control activado cuando estaba a false (en algún caso)
							vectorPasos[i].comboBoxPaso.SelectedIndexChanged-=new EventHandler(cambioCombo);
						}
					}
					else
					{
						// Any non-empty step opens the next row.
						vectorPasos[indice+1].Enabled=true;
						// Añadimos la llamada al método en este control, sólo cuando esta activo, y una sola vez
						vectorPasos[indice+1].comboBoxPaso.SelectedIndexChanged-=new EventHandler(cambioCombo);
						vectorPasos[indice+1].comboBoxPaso.SelectedIndexChanged+=new EventHandler(cambioCombo);
					}
			}
		}
		private void comboBoxMov_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			// Impedimos introducir datos en el lado y hexagono destino, para hacer
			// este igual al origen
			string itemSeleccionado=(string)comboBoxMov.SelectedItem;

			// Staying still forces the destination hex and facing to copy the origin and locks
			// them.
			if(itemSeleccionado=="Inmovil")
			{
				textBoxDestino.Text=textBoxOrigen.Text;
				comboBoxLadoDestino.SelectedItem=comboBoxLadoOrigen.SelectedItem;
				textBoxDestino.Enabled=false;
				comboBoxLadoDestino.Enabled=false;
			}
			else
			{
				textBoxDestino.Enabled=true;
				comboBoxLadoDestino.Enabled=true;
			}

			// Jumping or staying still uses no step route, so the step panel and MASC are
			// disabled.
			if(itemSeleccionado=="Saltar" || itemSeleccionado=="Inmovil")
			{
				panelPasos.Enabled=false;
				labelPasos.Enabled=false;
				checkBoxMasc.Enabled=false;
			}
			else
			{
				string[] vectorAndar=new string[7]{"","Adelante","Atras","Izquierda","Derecha","Cuerpo a Tierra","Levantarse"};
				// Running offers the same options as walking except "Atras".
				string[] vectorCorrer=new string[6]{"","Adelante","Izquierda","Derecha","Cuerpo a Tierra","Levantarse"};

				panelPasos.Enabled=true;
				labelPasos.Enabled=true;
				string[] vector;
				if(itemSeleccionado=="Andar")
				{
					vector=vectorAndar;
					checkBoxMasc.Enabled=false;
				}
				else // Correr
				{
					vector=vectorCorrer;
					// MASC becomes available only when the mech has it and the movement is
					// "Correr".
					if(mechConMasc) checkBoxMasc.Enabled=true;
				}

				// Rellenamos todos los combobox con las opciones de moverse
				for(int i=0;i<tamVecPasos;i++)
				{
					// Keeps each row's earlier choice if the new list still contains it, and
					// otherwise falls back to "". For example, "Atras" picked while walking
					// becomes "" after switching to "Correr". Changing the selection can raise
					// cambioCombo on rows that have it attached.
					string pasoAnterior=vectorPasos[i].comboBoxPaso.Text;
					vectorPasos[i].comboBoxPaso.Items.Clear();
					vectorPasos[i].comboBoxPaso.Items.AddRange(vector);
					// Si no se puede levantar quitamos esa opción
					if(!puedeLevantarse) vectorPasos[i].comboBoxPaso.Items.RemoveAt(vector.Length-1);

					// Ponemos el valor que ya estaba antes, si ya tenia o asignamos uno nuevo
					if(vectorPasos[i].comboBoxPaso.Items.IndexOf(pasoAnterior)!=-1)
						vectorPasos[i].comboBoxPaso.SelectedItem=vectorPasos[i].comboBoxPaso.Items[vectorPasos[i].comboBoxPaso.Items.IndexOf(pasoAnterior)];
					else
						vectorPasos[i].comboBoxPaso.SelectedItem=vectorPasos[i].comboBoxPaso.Items[0];
				}
			}
	
		}

	}
}
