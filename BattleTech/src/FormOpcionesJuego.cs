using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Collections ;
//<comentario desc="Declaración correspondiente al espacio de nombres">
namespace BattleTech
{	
	/// <summary>
	/// Esta clase se encarga de todo lo relacionado con las opciones del juego
	/// </summary>
	public class FormOpcionesJuego : System.Windows.Forms.Form
	{
		#region Declaración de controles y variables
		
		//<comentario desc="Declaración de las variables miembro y de los controles">
		private System.Windows.Forms.GroupBox groupBox1 ;
		private System.Windows.Forms.CheckBox checkBoxViento ;
		private System.Windows.Forms.CheckBox checkBoxApagar ;
		private System.Windows.Forms.CheckBox checkBoxDevastar;
		private System.Windows.Forms.CheckBox checkBoxDerrumbar;
		private System.Windows.Forms.CheckBox checkBoxAtaquesFisicos;
		private System.Windows.Forms.CheckBox checkBoxExplosion;
		private System.Windows.Forms.CheckBox checkBoxCalor;
		private System.Windows.Forms.Panel panel2 ;
		private System.Windows.Forms.RadioButton radioButtonDirCte;
		private System.Windows.Forms.RadioButton radioButtonDirVar;
		private System.Windows.Forms.TextBox textBoxTurnosViento ;
		private System.Windows.Forms.Label label1 ;
		private System.Windows.Forms.Panel panelViento;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox checkBoxIncendios;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.CheckBox checkBoxPeso ;
		private System.Windows.Forms.TextBox textBoxPeso ;
		private System.Windows.Forms.TextBox textBoxCoste ;
		private System.Windows.Forms.CheckBox checkBoxCoste;
		private System.Windows.Forms.TextBox textBoxValorCombate;
		private System.Windows.Forms.CheckBox checkBoxValorCombate;
		private System.Windows.Forms.Panel panelRestringir ;
		private System.Windows.Forms.CheckBox checkBoxRestringir;
		private System.Windows.Forms.Label label4 ;
		private System.Windows.Forms.Label label5 ;
		/// <summary>
		/// Filled once by the constructor with weapons, ammunition and equipment; nothing ever
		/// removes items from it, they are only copied into listBoxSeleccionadas.
		/// </summary>
		private System.Windows.Forms.ListBox listBoxDisponibles ;
		/// <summary>
		/// Holds the items the player allows; Aceptar copies its contents into
		/// ListaCodEquiposPermitidos, and the Closing handler refills it from the last accepted
		/// options.
		/// </summary>
		private System.Windows.Forms.ListBox listBoxSeleccionadas ;
		private System.Windows.Forms.Button buttonAgregar;
		private System.Windows.Forms.Button buttonQuitar;
		private System.Windows.Forms.Button buttonLimpiar;
		private System.Windows.Forms.Label labelToneladas;
		private System.Windows.Forms.Label labelCreditos;
		private System.Windows.Forms.Button buttonAceptar;
		private System.Windows.Forms.Button buttonCancelar;
		//<comentario desc="Indica si el formulario debe cerrarse sin hacer ningún cambio">
		private bool todoBien=false;
		private System.Windows.Forms.CheckBox checkBoxChequeosPilotaje;
		private System.Windows.Forms.CheckBox checkBoxChequeosPupa;
		private System.Windows.Forms.CheckBox checkBoxCriticos;
		private System.Windows.Forms.CheckBox checkBoxChequeosDesconexion;
		//<comentario desc="Requerido para el diseñador (Designer) de Windows Forms">
		private System.ComponentModel.Container components = null;
		//<comentario desc="Objeto de la clase DatosConfiguracion para guardar las opciones del juego">
		private DatosConfiguracion Opciones=new DatosConfiguracion();
		//<comentario desc="Evento que se lanza cuando las opciones de juego se han aceptado">
		public event delegadoOpcionesJuegoAceptadas EventoOpcionesJuegoAceptadas;

		#endregion	
		//<comentario desc="Constructor de la clase">
		public FormOpcionesJuego()
		{
			//<comentario desc="Requerido para soporte del Diseñador de Windows Forms">
			InitializeComponent();
			#region Inicialización de los ListBox

			//<comentario desc="Directorio de la aplicación, donde se encuentra la base de datos">
			string Directorio=Application.StartupPath;
			// The security file and the data file are both taken from the bd subfolder of the
			// startup directory, so lookup depends on the executable's folder, not on the current
			// directory.
			OleDbConnection conexion =new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Jet OLEDB:System database="+System.IO.Path.Combine(Directorio,"bd","BATTLETECH.mdw")+";Password=<password>;User ID=usuario;Data Source="+System.IO.Path.Combine(Directorio,"bd","BattleTechBD.mdb"));
			OleDbCommand	comando;
			// Starts as null so the error handlers can tell whether a reader was ever opened
			// before they try to close it.
			OleDbDataReader lectorDatos=null;
			ElementoListaEquipo Elemento;
			
			//<comentario desc="Intentamos abrir la conexión con la base de datos">
			try
			{
				conexion.Open();
			}
			catch(Exception ex1)
			{
				//<comentario desc="Mensaje de error">
				MessageBox.Show(ex1.ToString());
				if(lectorDatos!=null) lectorDatos.Close();
				if(conexion.State==System.Data.ConnectionState.Open) conexion.Close();
				// Any database failure is fatal: the exception text is shown and the whole process
				// ends with code -1, so the form is never used with a partly loaded list.
				Environment.Exit(-1);
			}
			#region Cargar Armas
			//<comentario desc="Mediante esta consulta seleccionamos el código y el nombre de todas las armas">
			comando=new OleDbCommand("select Codigo, Nombre from Armas",conexion);
			try
			{
				// Rows are added in table order, weapons first, then ammunition, then equipment,
				// each as a code and name pair wrapped in ElementoListaEquipo.
				lectorDatos=comando.ExecuteReader();
				//<comentario desc="Leemos todos los registros seleccionados">
				while(lectorDatos.Read())
				{
					Elemento=new ElementoListaEquipo(lectorDatos.GetInt32(0),lectorDatos.GetString(1));
					listBoxDisponibles.Items.Add(Elemento);
				}
			}
			catch(Exception ex1)
			{
				//<comentario desc="Mensaje de error">
				MessageBox.Show(ex1.ToString());
				if(lectorDatos!=null) lectorDatos.Close();
				if(conexion.State==System.Data.ConnectionState.Open) conexion.Close();
				Environment.Exit(-1);
			}
			// The reader is closed before the next ExecuteReader on the same connection, because
			// an open reader keeps that connection busy.
			if(lectorDatos!=null) lectorDatos.Close();
			#endregion
			#region Cargar Municiones
			//<comentario desc="Mediante esta consulta seleccionamos el código y el nombre de todas las municiones">
			comando=new OleDbCommand("select Codigo, Nombre from Municiones",conexion);
			try
			{
				lectorDatos=comando.ExecuteReader();
				while(lectorDatos.Read())
				{
					ElementoListaEquipo ElementoMunicion=new ElementoListaEquipo(lectorDatos.GetInt32(0),lectorDatos.GetString(1));
					listBoxDisponibles.Items.Add(ElementoMunicion);
				}
			}
			catch(Exception ex1)
			{
				//<comentario desc="Mensaje de error">
				MessageBox.Show(ex1.ToString());
				if(lectorDatos!=null) lectorDatos.Close();
				if(conexion.State==System.Data.ConnectionState.Open) conexion.Close();
				Environment.Exit(-1);
			}
			if(lectorDatos!=null) lectorDatos.Close();
			#endregion
			#region Cargar Equipo
			//<comentario desc="Mediante esta consulta seleccionamos el código y el nombre de todo el equipo, excepto Retroreactor, Radiador y Radiador Doble">
			comando=new OleDbCommand("select Codigo, Nombre from Equipo where Nombre<>\"Retroreactor\" and Nombre<>\"Radiador\" and Nombre<>\"Radiador Doble\"",conexion);
			// The equipment query leaves out three items by name, so they can never show up in
			// either list.
			try
			{
				lectorDatos=comando.ExecuteReader();
				while(lectorDatos.Read())
				{
					ElementoListaEquipo ElementoEquipo=new ElementoListaEquipo(lectorDatos.GetInt32(0),lectorDatos.GetString(1));
					listBoxDisponibles.Items.Add(ElementoEquipo);
				}
			}
			catch(Exception ex1)
			{
				//<comentario desc="Mensaje de error">
				MessageBox.Show(ex1.ToString());
				if(lectorDatos!=null) lectorDatos.Close();
				if(conexion.State==System.Data.ConnectionState.Open) conexion.Close();
				Environment.Exit(-1);
			}
			if(lectorDatos!=null) lectorDatos.Close();
			// The connection is only needed while loading; the list items stay in memory after it
			// is closed.
			if(conexion.State==System.Data.ConnectionState.Open) conexion.Close();

			#endregion
			#endregion
		}
		/// <summary>
		/// Disposes the designer container only on an explicit Dispose, not from the finalizer,
		/// then lets the base form free its controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			//<comentario desc="Clean up any resources being used.">
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Builds the layout. Every rule checkbox starts checked and Dirección Constante starts
		/// selected. The weight, cost and combat value boxes start disabled, and so does the
		/// restriction panel, matching their unchecked checkboxes. Aceptar is the AcceptButton, so
		/// pressing Enter runs the same checks as clicking it. Equal minimum and maximum sizes keep
		/// the window fixed.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormOpcionesJuego));
			groupBox1 = new System.Windows.Forms.GroupBox();
			this.checkBoxCriticos = new System.Windows.Forms.CheckBox();
			this.checkBoxChequeosDesconexion = new System.Windows.Forms.CheckBox();
			this.checkBoxChequeosPupa = new System.Windows.Forms.CheckBox();
			panel2 = new System.Windows.Forms.Panel();
			this.checkBoxViento = new System.Windows.Forms.CheckBox();
			this.checkBoxCalor = new System.Windows.Forms.CheckBox();
			this.checkBoxExplosion = new System.Windows.Forms.CheckBox();
			this.checkBoxAtaquesFisicos = new System.Windows.Forms.CheckBox();
			this.checkBoxChequeosPilotaje = new System.Windows.Forms.CheckBox();
			this.checkBoxDerrumbar = new System.Windows.Forms.CheckBox();
			this.checkBoxDevastar = new System.Windows.Forms.CheckBox();
			this.checkBoxApagar = new System.Windows.Forms.CheckBox();
			this.checkBoxIncendios = new System.Windows.Forms.CheckBox();
			this.panelViento = new System.Windows.Forms.Panel();
			textBoxTurnosViento = new System.Windows.Forms.TextBox();
			this.radioButtonDirVar = new System.Windows.Forms.RadioButton();
			this.radioButtonDirCte = new System.Windows.Forms.RadioButton();
			label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.checkBoxRestringir = new System.Windows.Forms.CheckBox();
			this.panelRestringir = new System.Windows.Forms.Panel();
			this.buttonLimpiar = new System.Windows.Forms.Button();
			this.buttonQuitar = new System.Windows.Forms.Button();
			this.buttonAgregar = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.listBoxSeleccionadas = new System.Windows.Forms.ListBox();
			this.label4 = new System.Windows.Forms.Label();
			this.listBoxDisponibles = new System.Windows.Forms.ListBox();
			this.textBoxValorCombate = new System.Windows.Forms.TextBox();
			this.checkBoxValorCombate = new System.Windows.Forms.CheckBox();
			this.labelCreditos = new System.Windows.Forms.Label();
			this.textBoxCoste = new System.Windows.Forms.TextBox();
			this.checkBoxCoste = new System.Windows.Forms.CheckBox();
			this.labelToneladas = new System.Windows.Forms.Label();
			this.textBoxPeso = new System.Windows.Forms.TextBox();
			this.checkBoxPeso = new System.Windows.Forms.CheckBox();
			this.buttonAceptar = new System.Windows.Forms.Button();
			this.buttonCancelar = new System.Windows.Forms.Button();
			groupBox1.SuspendLayout();
			panel2.SuspendLayout();
			this.panelViento.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panelRestringir.SuspendLayout();
			SuspendLayout();
			groupBox1.Controls.Add(this.checkBoxCriticos);
			groupBox1.Controls.Add(this.checkBoxChequeosDesconexion);
			groupBox1.Controls.Add(this.checkBoxChequeosPupa);
			groupBox1.Controls.Add(panel2);
			groupBox1.Controls.Add(this.checkBoxCalor);
			groupBox1.Controls.Add(this.checkBoxExplosion);
			groupBox1.Controls.Add(this.checkBoxAtaquesFisicos);
			groupBox1.Controls.Add(this.checkBoxChequeosPilotaje);
			groupBox1.Controls.Add(this.checkBoxDerrumbar);
			groupBox1.Controls.Add(this.checkBoxDevastar);
			groupBox1.Controls.Add(this.checkBoxApagar);
			groupBox1.Controls.Add(this.checkBoxIncendios);
			groupBox1.Controls.Add(this.panelViento);
			groupBox1.Location = new System.Drawing.Point(16, 4);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(400, 214);
			groupBox1.TabIndex = 1;
			groupBox1.TabStop = false;
			groupBox1.Text = "Restricciones del Juego";
			this.checkBoxCriticos.Checked = true;
			this.checkBoxCriticos.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxCriticos.Location = new System.Drawing.Point(207, 144);
			this.checkBoxCriticos.Name = "checkBoxCriticos";
			this.checkBoxCriticos.Size = new System.Drawing.Size(112, 16);
			this.checkBoxCriticos.TabIndex = 13;
			this.checkBoxCriticos.Text = "Impactos Críticos";
			this.checkBoxChequeosDesconexion.Checked = true;
			this.checkBoxChequeosDesconexion.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxChequeosDesconexion.Location = new System.Drawing.Point(207, 120);
			this.checkBoxChequeosDesconexion.Name = "checkBoxChequeosDesconexion";
			this.checkBoxChequeosDesconexion.Size = new System.Drawing.Size(161, 16);
			this.checkBoxChequeosDesconexion.TabIndex = 12;
			this.checkBoxChequeosDesconexion.Text = "Chequeos de Desconexión";
			this.checkBoxChequeosPupa.Checked = true;
			this.checkBoxChequeosPupa.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxChequeosPupa.Location = new System.Drawing.Point(207, 96);
			this.checkBoxChequeosPupa.Name = "checkBoxChequeosPupa";
			this.checkBoxChequeosPupa.Size = new System.Drawing.Size(183, 16);
			this.checkBoxChequeosPupa.TabIndex = 11;
			this.checkBoxChequeosPupa.Text = "Chequeo por Daño en 1 Turno";
			panel2.Controls.Add(this.checkBoxViento);
			panel2.Location = new System.Drawing.Point(17, 155);
			panel2.Name = "panel2";
			panel2.Size = new System.Drawing.Size(61, 24);
			panel2.TabIndex = 10;
			this.checkBoxViento.Checked = true;
			this.checkBoxViento.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxViento.Location = new System.Drawing.Point(7, 7);
			this.checkBoxViento.Name = "checkBoxViento";
			this.checkBoxViento.Size = new System.Drawing.Size(59, 16);
			this.checkBoxViento.TabIndex = 1;
			this.checkBoxViento.Text = "Viento";
			this.checkBoxViento.CheckedChanged += new System.EventHandler(this.checkBoxViento_CheckedChanged);
			this.checkBoxCalor.Checked = true;
			this.checkBoxCalor.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxCalor.Location = new System.Drawing.Point(24, 120);
			this.checkBoxCalor.Name = "checkBoxCalor";
			this.checkBoxCalor.Size = new System.Drawing.Size(104, 16);
			this.checkBoxCalor.TabIndex = 8;
			this.checkBoxCalor.Text = "Fase de Calor";
			this.checkBoxExplosion.Checked = true;
			this.checkBoxExplosion.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxExplosion.Location = new System.Drawing.Point(24, 72);
			this.checkBoxExplosion.Name = "checkBoxExplosion";
			this.checkBoxExplosion.Size = new System.Drawing.Size(152, 16);
			this.checkBoxExplosion.TabIndex = 7;
			this.checkBoxExplosion.Text = "Explosiones de Munición";
			this.checkBoxAtaquesFisicos.Checked = true;
			this.checkBoxAtaquesFisicos.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxAtaquesFisicos.Location = new System.Drawing.Point(24, 96);
			this.checkBoxAtaquesFisicos.Name = "checkBoxAtaquesFisicos";
			this.checkBoxAtaquesFisicos.Size = new System.Drawing.Size(152, 16);
			this.checkBoxAtaquesFisicos.TabIndex = 6;
			this.checkBoxAtaquesFisicos.Text = "Fase de Ataques Físicos";
			this.checkBoxChequeosPilotaje.Checked = true;
			this.checkBoxChequeosPilotaje.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxChequeosPilotaje.Location = new System.Drawing.Point(208, 72);
			this.checkBoxChequeosPilotaje.Name = "checkBoxChequeosPilotaje";
			this.checkBoxChequeosPilotaje.Size = new System.Drawing.Size(131, 16);
			this.checkBoxChequeosPilotaje.TabIndex = 5;
			this.checkBoxChequeosPilotaje.Text = "Chequeos de Pilotaje";
			this.checkBoxDerrumbar.Checked = true;
			this.checkBoxDerrumbar.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxDerrumbar.Location = new System.Drawing.Point(208, 48);
			this.checkBoxDerrumbar.Name = "checkBoxDerrumbar";
			this.checkBoxDerrumbar.Size = new System.Drawing.Size(128, 16);
			this.checkBoxDerrumbar.TabIndex = 4;
			this.checkBoxDerrumbar.Text = "Derrumbar Edificios";
			this.checkBoxDevastar.Checked = true;
			this.checkBoxDevastar.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxDevastar.Location = new System.Drawing.Point(208, 24);
			this.checkBoxDevastar.Name = "checkBoxDevastar";
			this.checkBoxDevastar.Size = new System.Drawing.Size(120, 16);
			this.checkBoxDevastar.TabIndex = 3;
			this.checkBoxDevastar.Text = "Devastar Bosques";
			this.checkBoxApagar.Checked = true;
			this.checkBoxApagar.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxApagar.Location = new System.Drawing.Point(24, 48);
			this.checkBoxApagar.Name = "checkBoxApagar";
			this.checkBoxApagar.Size = new System.Drawing.Size(128, 16);
			this.checkBoxApagar.TabIndex = 2;
			this.checkBoxApagar.Text = "Apagar Radiadores";
			this.checkBoxIncendios.Checked = true;
			this.checkBoxIncendios.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxIncendios.Location = new System.Drawing.Point(24, 24);
			this.checkBoxIncendios.Name = "checkBoxIncendios";
			this.checkBoxIncendios.Size = new System.Drawing.Size(80, 16);
			this.checkBoxIncendios.TabIndex = 0;
			this.checkBoxIncendios.Text = "Incendios";
			this.panelViento.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelViento.Controls.Add(textBoxTurnosViento);
			this.panelViento.Controls.Add(this.radioButtonDirVar);
			this.panelViento.Controls.Add(this.radioButtonDirCte);
			this.panelViento.Controls.Add(label1);
			this.panelViento.Location = new System.Drawing.Point(12, 169);
			this.panelViento.Name = "panelViento";
			this.panelViento.Size = new System.Drawing.Size(370, 34);
			this.panelViento.TabIndex = 9;
			textBoxTurnosViento.Location = new System.Drawing.Point(291, 8);
			textBoxTurnosViento.Name = "textBoxTurnosViento";
			textBoxTurnosViento.Size = new System.Drawing.Size(29, 20);
			textBoxTurnosViento.TabIndex = 2;
			textBoxTurnosViento.Text = "";
			textBoxTurnosViento.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.radioButtonDirVar.Location = new System.Drawing.Point(167, 7);
			this.radioButtonDirVar.Name = "radioButtonDirVar";
			this.radioButtonDirVar.Size = new System.Drawing.Size(128, 20);
			this.radioButtonDirVar.TabIndex = 1;
			this.radioButtonDirVar.Text = "Dirección Varía cada";
			this.radioButtonDirVar.CheckedChanged += new System.EventHandler(this.radioButtonDirVar_CheckedChanged);
			this.radioButtonDirCte.Checked = true;
			this.radioButtonDirCte.Location = new System.Drawing.Point(29, 7);
			this.radioButtonDirCte.Name = "radioButtonDirCte";
			this.radioButtonDirCte.Size = new System.Drawing.Size(124, 20);
			this.radioButtonDirCte.TabIndex = 0;
			this.radioButtonDirCte.TabStop = true;
			this.radioButtonDirCte.Text = "Dirección Constante";
			this.radioButtonDirCte.CheckedChanged += new System.EventHandler(this.radioButtonDirCte_CheckedChanged);
			label1.Location = new System.Drawing.Point(323, 11);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(41, 13);
			label1.TabIndex = 3;
			label1.Text = "Turnos";
			this.groupBox2.Controls.Add(this.panel3);
			this.groupBox2.Controls.Add(this.panelRestringir);
			this.groupBox2.Controls.Add(this.textBoxValorCombate);
			this.groupBox2.Controls.Add(this.checkBoxValorCombate);
			this.groupBox2.Controls.Add(this.labelCreditos);
			this.groupBox2.Controls.Add(this.textBoxCoste);
			this.groupBox2.Controls.Add(this.checkBoxCoste);
			this.groupBox2.Controls.Add(this.labelToneladas);
			this.groupBox2.Controls.Add(this.textBoxPeso);
			this.groupBox2.Controls.Add(this.checkBoxPeso);
			this.groupBox2.Location = new System.Drawing.Point(16, 223);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(400, 271);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Restricciones de los Mechs";
			this.panel3.Controls.Add(this.checkBoxRestringir);
			this.panel3.Location = new System.Drawing.Point(17, 104);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(217, 27);
			this.panel3.TabIndex = 11;
			this.checkBoxRestringir.Location = new System.Drawing.Point(7, 6);
			this.checkBoxRestringir.Name = "checkBoxRestringir";
			this.checkBoxRestringir.Size = new System.Drawing.Size(233, 16);
			this.checkBoxRestringir.TabIndex = 1;
			this.checkBoxRestringir.Text = "Restringir Armas, Municiones y Equipo";
			this.checkBoxRestringir.CheckedChanged += new System.EventHandler(this.checkBoxRestringir_CheckedChanged);
			this.panelRestringir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelRestringir.Controls.Add(this.buttonLimpiar);
			this.panelRestringir.Controls.Add(this.buttonQuitar);
			this.panelRestringir.Controls.Add(this.buttonAgregar);
			this.panelRestringir.Controls.Add(this.label5);
			this.panelRestringir.Controls.Add(this.listBoxSeleccionadas);
			this.panelRestringir.Controls.Add(this.label4);
			this.panelRestringir.Controls.Add(this.listBoxDisponibles);
			this.panelRestringir.Enabled = false;
			this.panelRestringir.Location = new System.Drawing.Point(12, 117);
			this.panelRestringir.Name = "panelRestringir";
			this.panelRestringir.Size = new System.Drawing.Size(372, 144);
			this.panelRestringir.TabIndex = 10;
			this.buttonLimpiar.Location = new System.Drawing.Point(159, 105);
			this.buttonLimpiar.Name = "buttonLimpiar";
			this.buttonLimpiar.Size = new System.Drawing.Size(52, 22);
			this.buttonLimpiar.TabIndex = 6;
			this.buttonLimpiar.Text = "Limpiar";
			this.buttonLimpiar.Click += new System.EventHandler(this.buttonLimpiar_Click);
			this.buttonQuitar.Location = new System.Drawing.Point(159, 76);
			this.buttonQuitar.Name = "buttonQuitar";
			this.buttonQuitar.Size = new System.Drawing.Size(52, 22);
			this.buttonQuitar.TabIndex = 5;
			this.buttonQuitar.Text = "<<";
			this.buttonQuitar.Click += new System.EventHandler(this.buttonQuitar_Click);
			this.buttonAgregar.Location = new System.Drawing.Point(159, 48);
			this.buttonAgregar.Name = "buttonAgregar";
			this.buttonAgregar.Size = new System.Drawing.Size(52, 22);
			this.buttonAgregar.TabIndex = 4;
			this.buttonAgregar.Text = ">>";
			this.buttonAgregar.Click += new System.EventHandler(this.buttonAgregar_Click);
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.Location = new System.Drawing.Point(252, 20);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(88, 14);
			this.label5.TabIndex = 3;
			this.label5.Text = "Seleccionadas:";
			this.listBoxSeleccionadas.Location = new System.Drawing.Point(216, 39);
			this.listBoxSeleccionadas.Name = "listBoxSeleccionadas";
			this.listBoxSeleccionadas.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBoxSeleccionadas.Size = new System.Drawing.Size(147, 95);
			this.listBoxSeleccionadas.TabIndex = 2;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(45, 20);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(66, 14);
			this.label4.TabIndex = 1;
			this.label4.Text = "Disponibles:";
			this.listBoxDisponibles.Location = new System.Drawing.Point(7, 39);
			this.listBoxDisponibles.Name = "listBoxDisponibles";
			this.listBoxDisponibles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBoxDisponibles.Size = new System.Drawing.Size(147, 95);
			this.listBoxDisponibles.TabIndex = 0;
			this.textBoxValorCombate.Enabled = false;
			this.textBoxValorCombate.Location = new System.Drawing.Point(172, 79);
			this.textBoxValorCombate.Name = "textBoxValorCombate";
			this.textBoxValorCombate.Size = new System.Drawing.Size(46, 20);
			this.textBoxValorCombate.TabIndex = 9;
			this.textBoxValorCombate.Text = "";
			this.textBoxValorCombate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.checkBoxValorCombate.Location = new System.Drawing.Point(24, 80);
			this.checkBoxValorCombate.Name = "checkBoxValorCombate";
			this.checkBoxValorCombate.Size = new System.Drawing.Size(160, 16);
			this.checkBoxValorCombate.TabIndex = 8;
			this.checkBoxValorCombate.Text = "Valor de Combate Máximo:";
			this.checkBoxValorCombate.CheckedChanged += new System.EventHandler(this.checkBoxValorCombate_CheckedChanged);
			this.labelCreditos.Enabled = false;
			this.labelCreditos.Location = new System.Drawing.Point(183, 55);
			this.labelCreditos.Name = "labelCreditos";
			this.labelCreditos.Size = new System.Drawing.Size(59, 12);
			this.labelCreditos.TabIndex = 7;
			this.labelCreditos.Text = "Créditos";
			this.textBoxCoste.Enabled = false;
			this.textBoxCoste.Location = new System.Drawing.Point(113, 52);
			this.textBoxCoste.Name = "textBoxCoste";
			this.textBoxCoste.Size = new System.Drawing.Size(66, 20);
			this.textBoxCoste.TabIndex = 6;
			this.textBoxCoste.Text = "";
			this.textBoxCoste.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.checkBoxCoste.Location = new System.Drawing.Point(24, 53);
			this.checkBoxCoste.Name = "checkBoxCoste";
			this.checkBoxCoste.Size = new System.Drawing.Size(99, 16);
			this.checkBoxCoste.TabIndex = 5;
			this.checkBoxCoste.Text = "Coste Máximo:";
			this.checkBoxCoste.CheckedChanged += new System.EventHandler(this.checkBoxCoste_CheckedChanged);
			this.labelToneladas.Enabled = false;
			this.labelToneladas.Location = new System.Drawing.Point(144, 28);
			this.labelToneladas.Name = "labelToneladas";
			this.labelToneladas.Size = new System.Drawing.Size(59, 12);
			this.labelToneladas.TabIndex = 4;
			this.labelToneladas.Text = "Toneladas";
			this.textBoxPeso.Enabled = false;
			this.textBoxPeso.Location = new System.Drawing.Point(113, 25);
			this.textBoxPeso.Name = "textBoxPeso";
			this.textBoxPeso.Size = new System.Drawing.Size(29, 20);
			this.textBoxPeso.TabIndex = 3;
			this.textBoxPeso.Text = "";
			this.textBoxPeso.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.checkBoxPeso.Location = new System.Drawing.Point(24, 26);
			this.checkBoxPeso.Name = "checkBoxPeso";
			this.checkBoxPeso.Size = new System.Drawing.Size(96, 16);
			this.checkBoxPeso.TabIndex = 1;
			this.checkBoxPeso.Text = "Peso Máximo:";
			this.checkBoxPeso.CheckedChanged += new System.EventHandler(this.checkBoxPeso_CheckedChanged);
			this.buttonAceptar.Location = new System.Drawing.Point(130, 501);
			this.buttonAceptar.Name = "buttonAceptar";
			this.buttonAceptar.Size = new System.Drawing.Size(79, 27);
			this.buttonAceptar.TabIndex = 3;
			this.buttonAceptar.Text = "Aceptar";
			this.buttonAceptar.Click += new System.EventHandler(this.buttonAceptar_Click);
			this.buttonCancelar.Location = new System.Drawing.Point(219, 501);
			this.buttonCancelar.Name = "buttonCancelar";
			this.buttonCancelar.Size = new System.Drawing.Size(79, 27);
			this.buttonCancelar.TabIndex = 4;
			this.buttonCancelar.Text = "Cancelar";
			this.buttonCancelar.Click += new System.EventHandler(this.buttonCancelar_Click);
			this.AcceptButton = this.buttonAceptar;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(432, 536);
			this.Controls.Add(this.buttonCancelar);
			this.Controls.Add(this.buttonAceptar);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(438, 568);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(438, 568);
			this.Name = "FormOpcionesJuego";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Opciones del Juego";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormOpcionesJuego_Closing);
			groupBox1.ResumeLayout(false);
			panel2.ResumeLayout(false);
			this.panelViento.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panelRestringir.ResumeLayout(false);
			ResumeLayout(false);
		}
		#region Eventos de los controles
		private void checkBoxViento_CheckedChanged(object sender, System.EventArgs e)
		{
			// Disabling panelViento greys out both radios and the turn count together; their
			// values are kept, and Aceptar ignores them while wind is off.
			if(!checkBoxViento.Checked) panelViento.Enabled=false;
			else panelViento.Enabled=true;
		}
		private void radioButtonDirCte_CheckedChanged(object sender, System.EventArgs e)
		{
			// Keeps exactly one radio selected when one is changed from code; for example, if both
			// end up false, this sets radioButtonDirVar to true.
			if(radioButtonDirCte.Checked==radioButtonDirVar.Checked) radioButtonDirVar.Checked=!radioButtonDirCte.Checked;
		}
		private void radioButtonDirVar_CheckedChanged(object sender, System.EventArgs e)
		{
			// Mirror of the handler above; once the two values differ, the assignment stops
			// further changes, so the handlers cannot loop.
			if(radioButtonDirCte.Checked==radioButtonDirVar.Checked) radioButtonDirCte.Checked=!radioButtonDirVar.Checked;
		}
		private void checkBoxPeso_CheckedChanged(object sender, System.EventArgs e)
		{
			// The label is enabled together with the box so the unit text looks active only while
			// a limit applies.
			if(checkBoxPeso.Checked)
			{
				textBoxPeso.Enabled=true;
				labelToneladas.Enabled=true;
			}
			else
			{
				textBoxPeso.Enabled=false;
				labelToneladas.Enabled=false;
			}
		}
		private void checkBoxCoste_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBoxCoste.Checked)
			{
				textBoxCoste.Enabled=true;
				labelCreditos.Enabled=true;
			}
			else
			{
				textBoxCoste.Enabled=false;
				labelCreditos.Enabled=false;
			}
		}
		private void checkBoxValorCombate_CheckedChanged(object sender, System.EventArgs e)
		{
			// The box keeps any text it had while disabled; Aceptar clears it when the checkbox is
			// off.
			if(checkBoxValorCombate.Checked) textBoxValorCombate.Enabled=true;
			else textBoxValorCombate.Enabled=false;
		}
		private void checkBoxRestringir_CheckedChanged(object sender, System.EventArgs e)
		{
			// Disabling the panel does not empty the lists, and Aceptar copies
			// listBoxSeleccionadas whatever this checkbox says.
			if(checkBoxRestringir.Checked) panelRestringir.Enabled=true;
			else panelRestringir.Enabled=false;
		}
		private void buttonAgregar_Click(object sender, System.EventArgs e)
		{
			ElementoListaEquipo Elemento;
			IEnumerator it=listBoxDisponibles.SelectedItems.GetEnumerator();
			while(it.MoveNext())
			{
				// Contains relies on the equality of ElementoListaEquipo; an item picked again
				// from listBoxDisponibles is the same instance, so it is not added twice.
				Elemento=(ElementoListaEquipo)it.Current;
				//<comentario desc="Si el elemento no está en la lista de seleccionados, lo agregamos">
				if(!listBoxSeleccionadas.Items.Contains(Elemento)) listBoxSeleccionadas.Items.Add(Elemento);
			}	
		}
		private void buttonQuitar_Click(object sender, System.EventArgs e)
		{
			ElementoListaEquipo Elemento;
			// The selected items are copied first, because removing from Items changes
			// SelectedItems, the collection still being enumerated.
			ArrayList lista= new ArrayList();
			IEnumerator it=listBoxSeleccionadas.SelectedItems.GetEnumerator();
			while(it.MoveNext())
			{
				Elemento=(ElementoListaEquipo)it.Current;
				//<comentario desc="Agregamos el elemento a borrar a una lista auxiliar, para evitar problemas al borrar">
				lista.Add(Elemento);
			}
			it=lista.GetEnumerator();
			while(it.MoveNext())
			{
				Elemento=(ElementoListaEquipo)it.Current;
				//<comentario desc="Eliminamos el elemento seleccionado">
				listBoxSeleccionadas.Items.Remove(Elemento);
			}
		}
		private void buttonLimpiar_Click(object sender, System.EventArgs e)
		{
			//<comentario desc="Eliminamos todos los items del ListBox de elementos seleccionados">
			listBoxSeleccionadas.Items.Clear();
		}
		private void buttonCancelar_Click(object sender, System.EventArgs e)
		{
			//<comentario desc="Cerramos el formulario directamente, con lo que no se aplica ningún cambio">
			Close();
		}
		private void buttonAceptar_Click(object sender, System.EventArgs e)
		{
			//<comentario desc="Objeto para guardar todas las opciones">
			DatosConfiguracion Opc=new DatosConfiguracion();
			//<comentario desc="Guardamos los cambios que haya en las opciones">
			if(checkBoxViento.Checked && radioButtonDirVar.Checked)
			{
				// Turns are read only for wind with changing direction; empty or non-numeric text
				// such as "abc" throws, and so does a number too large for Int32, and each case
				// shows the message and keeps the form open.
				try
				{
					Opc.TurnosCambioViento=Convert.ToInt32(textBoxTurnosViento.Text);
				}
				catch(Exception)
				{
					MessageBox.Show("Introduzca un número entero positivo para indicar\ncada cuántos turnos variará la dirección del viento.");
					textBoxTurnosViento.Clear();
					textBoxTurnosViento.Focus();
					return;
				}
				// Convert accepts "0" or "-2", so a second check is needed to require at least one
				// turn.
				if(Opc.TurnosCambioViento<1)
				{
					MessageBox.Show("Introduzca un número entero positivo para indicar\ncada cuántos turnos variará la dirección del viento.");
					textBoxTurnosViento.Clear();
					textBoxTurnosViento.Focus();
					return;
				}
			}
			else
			{
				// 0 stands for no periodic change; the Closing handler reads 0 back as constant
				// direction. The box is cleared so a later restore shows the same state.
				Opc.TurnosCambioViento=0;
				textBoxTurnosViento.Clear();
			}
			if(checkBoxPeso.Checked)
			{
				try
				{
					Opc.MaxTonelaje=Convert.ToInt32(textBoxPeso.Text);
				}
				catch(Exception)
				{
					MessageBox.Show("Introduzca un número entero entre 10 y 100 para indicar\nel peso máximo permitido para los Mechs.");
					textBoxPeso.Clear();
					textBoxPeso.Focus();
					return;
				}
				// Accepts only 10 through 100 tons; for example "5" parses but is rejected here,
				// while "75" is stored.
				if(Opc.MaxTonelaje<10 || Opc.MaxTonelaje>100)
				{
					MessageBox.Show("Introduzca un número entero entre 10 y 100 para indicar\nel peso máximo permitido para los Mechs.");
					textBoxPeso.Clear();
					textBoxPeso.Focus();
					return;
				}
			}
			else
			{
				Opc.MaxTonelaje=0;
				textBoxPeso.Clear();
			}
			if(checkBoxCoste.Checked)
			{
				try
				{
					// Cost is read as Int64, so values beyond the Int32 range are accepted.
					Opc.MaxCoste=Convert.ToInt64(textBoxCoste.Text);
				}
				catch(Exception)
				{
					MessageBox.Show("Introduzca un número entero positivo para indicar\nel coste máximo permitido para los Mechs.");
					textBoxCoste.Clear();
					textBoxCoste.Focus();
					return;
				}
				if(Opc.MaxCoste<1)
				{
					MessageBox.Show("Introduzca un número entero positivo para indicar\nel coste máximo permitido para los Mechs.");
					textBoxCoste.Clear();
					textBoxCoste.Focus();
					return;
				}
			}
			else
			{
				// 0 means no cost limit, the same meaning the Closing handler gives to values that
				// are not positive.
				Opc.MaxCoste=0;
				textBoxCoste.Clear();
			}
			if(checkBoxValorCombate.Checked)
			{
				try
				{
					// The same check as for cost, but an Int32 value; anything below 1 is
					// rejected.
					Opc.MaxValorCombate=Convert.ToInt32(textBoxValorCombate.Text);
				}
				catch(Exception)
				{
					MessageBox.Show("Introduzca un número entero positivo para indicar\nel valor de combate máximo permitido para los Mechs.");
					textBoxValorCombate.Clear();
					textBoxValorCombate.Focus();
					return;
				}
				if(Opc.MaxValorCombate<1)
				{
					MessageBox.Show("Introduzca un número entero positivo para indicar\nel valor de combate máximo permitido para los Mechs.");
					textBoxValorCombate.Clear();
					textBoxValorCombate.Focus();
					return;
				}
			}
			else
			{
				Opc.MaxValorCombate=0;
				textBoxValorCombate.Clear();
			}
			// The boolean rules are copied as they are, with no checks, after all numeric fields
			// have passed.
			Opc.Incendios=checkBoxIncendios.Checked;
			Opc.ApagarRadiadores=checkBoxApagar.Checked;
			Opc.ChequeosPilotaje=checkBoxChequeosPilotaje.Checked;
			Opc.ChequeosPupa=checkBoxChequeosPupa.Checked;
			Opc.ChequeosDesconexion=checkBoxChequeosDesconexion.Checked;
			Opc.ImpactosCriticos=checkBoxCriticos.Checked;
			Opc.ExplosionMunicion=checkBoxExplosion.Checked;
			Opc.DevastarBosques=checkBoxDevastar.Checked;
			Opc.DerrumbarEdificios=checkBoxDerrumbar.Checked;
			Opc.AtaquesFisicosPermitidos=checkBoxAtaquesFisicos.Checked;
			Opc.FaseCalor=checkBoxCalor.Checked;
			Opc.Viento=checkBoxViento.Checked;
			Opc.RestringirEquipos=checkBoxRestringir.Checked;
			//<comentario desc="Agregamos los equipos seleccionados a la lista de equipos permitidos">
			IEnumerator it=listBoxSeleccionadas.Items.GetEnumerator();
			// Items are copied in list order into the new options, even when RestringirEquipos is
			// false.
			while(it.MoveNext())
			{
				ElementoListaEquipo Elemento=(ElementoListaEquipo)it.Current;
				Opc.ListaCodEquiposPermitidos.Add(Elemento);
			}
			//<comentario desc="Indicamos que todo ha ido bien">
			todoBien=true;
			//<comentario desc="Cerramos antes el formulario para que no salga esperando a que se cierre el juego">
			Opciones=Opc;
			Close();
			EventoOpcionesJuegoAceptadas(Opciones);
		}
		#endregion
		//<comentario desc="Este evento se lanza justo antes de cerrar el formulario">
		private void FormOpcionesJuego_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//<comentario desc="Si las opciones no se han aceptado, restauramos los controles con las opciones guardadas">
			if(!todoBien)
			{
				checkBoxIncendios.Checked=Opciones.Incendios;
				checkBoxApagar.Checked=Opciones.ApagarRadiadores;
				checkBoxChequeosPilotaje.Checked=Opciones.ChequeosPilotaje;
				checkBoxChequeosPupa.Checked=Opciones.ChequeosPupa;
				checkBoxChequeosDesconexion.Checked=Opciones.ChequeosDesconexion;
				checkBoxCriticos.Checked=Opciones.ImpactosCriticos;
				checkBoxExplosion.Checked=Opciones.ExplosionMunicion;
				checkBoxDevastar.Checked=Opciones.DevastarBosques;
				checkBoxDerrumbar.Checked=Opciones.DerrumbarEdificios;
				checkBoxAtaquesFisicos.Checked=Opciones.AtaquesFisicosPermitidos;
				checkBoxCalor.Checked=Opciones.FaseCalor;
				checkBoxViento.Checked=Opciones.Viento;
				// Wind that is off, or a turn count of 0, is shown as constant direction with an
				// empty box; a positive count selects varying direction and writes the number
				// back.
				if(!Opciones.Viento || Opciones.TurnosCambioViento==0)
				{
					radioButtonDirCte.Checked=true;
					radioButtonDirVar.Checked=false;
					textBoxTurnosViento.Clear();
				}
				else if(Opciones.TurnosCambioViento>0)
				{
					radioButtonDirCte.Checked=false;
					radioButtonDirVar.Checked=true;
					textBoxTurnosViento.Text=Opciones.TurnosCambioViento.ToString();
				}

				// A limit of 0 means none: the checkbox is cleared, and its CheckedChanged handler
				// disables the matching box, so each limit's box and checkbox stay consistent.
				if(Opciones.MaxTonelaje>0)
				{
					checkBoxPeso.Checked=true;
					textBoxPeso.Text=Opciones.MaxTonelaje.ToString();
				}
				else
				{
					checkBoxPeso.Checked=false;
					textBoxPeso.Clear();
				}
				if(Opciones.MaxCoste>0)
				{
					checkBoxCoste.Checked=true;
					textBoxCoste.Text=Opciones.MaxCoste.ToString();
				}
				else
				{
					checkBoxCoste.Checked=false;
					textBoxCoste.Clear();
				}
				if(Opciones.MaxValorCombate>0)
				{
					checkBoxValorCombate.Checked=true;
					textBoxValorCombate.Text=Opciones.MaxValorCombate.ToString();
				}
				else
				{
					checkBoxValorCombate.Checked=false;
					textBoxValorCombate.Clear();
				}
				checkBoxRestringir.Checked=Opciones.RestringirEquipos;
				// Cleared first so the list holds exactly the accepted items, with nothing left
				// over from the abandoned edit.
				listBoxSeleccionadas.Items.Clear();
				IEnumerator it=Opciones.ListaCodEquiposPermitidos.GetEnumerator();
				while(it.MoveNext())
				{
					ElementoListaEquipo Elemento=(ElementoListaEquipo)it.Current;
					listBoxSeleccionadas.Items.Add(Elemento);
				}
			}
			// Reset so that a later close without Aceptar restores the controls again; e is never
			// cancelled, so the close always goes ahead.
			todoBien=false;
		}
	}
}
