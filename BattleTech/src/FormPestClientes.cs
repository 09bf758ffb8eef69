/*
 * Shows the clients of a network game session in a read-only grid bound to a DataTable supplied by
 * the caller. It can also offer a button that expels the selected client. Each constructor builds
 * the designer controls first, then points both the table field and the grid at the caller's
 * table, so the click handler reads the same rows the grid shows. A click turns the selected grid
 * row into the int from that row's first column and raises EventoBotonExpulsarClick with it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;			 	
using System.Data;

namespace BattleTech {
	public class FormPestClientes : System.Windows.Forms.UserControl {
		//declaracion de eventos

		/// <summary>
		/// Evento que avisara si el boton de expulsar a un cliente del juego de red es pulsado
		/// </summary>
		public event delegadoBotonExpulsarClick EventoBotonExpulsarClick;

		#region variables asociadas al apartado visual de la pestaña
		/// <summary>
		/// DataGrid donde se muestran los clientes conectados en la sesion de juego de red
		/// </summary>
		public System.Windows.Forms.DataGrid dataGridClientes;
		private System.Windows.Forms.DataGridTableStyle estiloClientes;
		private System.Windows.Forms.DataGridTextBoxColumn columnaNombre;
		private System.Windows.Forms.DataGridTextBoxColumn columnaIP;
		private System.Windows.Forms.DataGridTextBoxColumn columnaIndiceCliente;
		private System.Windows.Forms.Panel panelBotones;
		private System.Windows.Forms.Button buttonExpulsar;
		private System.Windows.Forms.DataGridTextBoxColumn columnaAutomatico;
		private System.Data.DataSet dataSetClientes;
		private System.Data.DataTable dataTableClientes;
		private System.Data.DataColumn dataColumnIndiceCliente;
		private System.Data.DataColumn dataColumnNombre;
		private System.Data.DataColumn dataColumnIP;
		private System.Data.DataColumn dataColumn1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region constructores
		public FormPestClientes(System.Data.DataTable datosClientes) : base()
		{	
			//inicializa el formulario
			InitializeComponent();

			//inicializa componentes
			this.dataTableClientes = datosClientes;
			// The grid style only applies if the supplied table is named Clientes, because
			// DataGrid matches MappingName against the table name. Its columns then bind by the
			// names IndiceCliente, Nombre, IP and Automatico.
			this.dataGridClientes.DataSource = datosClientes;
		}

		public FormPestClientes(System.Data.DataTable datosClientes, bool panelBotonesVisible) : base()
		{	
			//inicializa el formulario
			InitializeComponent();

			//inicializa componentes
			this.dataTableClientes = datosClientes;
			// InitializeComponent leaves the button panel hidden, so expulsion is only offered
			// when panelBotonesVisible is true. The first constructor never shows the panel.
			this.dataGridClientes.DataSource = datosClientes;
			
			//avisa al mecanizador si se quiere desplegar un panel de botones
			if(panelBotonesVisible)
				this.panelBotones.Visible = true;
		}
		#endregion

		#region Codigo auto-generado
		/// <summary>
		/// Limpiar los recursos que se estén utilizando.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Designer generated code
		private void InitializeComponent()
		{
			this.dataGridClientes = new System.Windows.Forms.DataGrid();
			this.estiloClientes = new System.Windows.Forms.DataGridTableStyle();
			this.columnaIndiceCliente = new System.Windows.Forms.DataGridTextBoxColumn();
			this.columnaNombre = new System.Windows.Forms.DataGridTextBoxColumn();
			this.columnaIP = new System.Windows.Forms.DataGridTextBoxColumn();
			this.panelBotones = new System.Windows.Forms.Panel();
			this.buttonExpulsar = new System.Windows.Forms.Button();
			this.columnaAutomatico = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataSetClientes = new System.Data.DataSet();
			this.dataTableClientes = new System.Data.DataTable();
			this.dataColumnIndiceCliente = new System.Data.DataColumn();
			this.dataColumnNombre = new System.Data.DataColumn();
			this.dataColumnIP = new System.Data.DataColumn();
			this.dataColumn1 = new System.Data.DataColumn();
			((System.ComponentModel.ISupportInitialize)(this.dataGridClientes)).BeginInit();
			this.panelBotones.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataSetClientes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableClientes)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridClientes
			// 
			this.dataGridClientes.AllowSorting = false;
			this.dataGridClientes.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold);
			this.dataGridClientes.CaptionText = "Clientes Conectados";
			this.dataGridClientes.DataMember = "";
			this.dataGridClientes.DataSource = this.dataTableClientes;
			this.dataGridClientes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridClientes.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridClientes.Location = new System.Drawing.Point(0, 0);
			this.dataGridClientes.Name = "dataGridClientes";
			this.dataGridClientes.ReadOnly = true;
			this.dataGridClientes.Size = new System.Drawing.Size(560, 602);
			this.dataGridClientes.TabIndex = 0;
			this.dataGridClientes.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																										  this.estiloClientes});
			// 
			// estiloClientes
			// 
			this.estiloClientes.AllowSorting = false;
			this.estiloClientes.DataGrid = this.dataGridClientes;
			this.estiloClientes.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																											 this.columnaIndiceCliente,
																											 this.columnaNombre,
																											 this.columnaIP,
																											 this.columnaAutomatico});
			this.estiloClientes.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.estiloClientes.MappingName = "Clientes";
			this.estiloClientes.ReadOnly = true;
			// 
			// columnaIndiceCliente
			// 
			this.columnaIndiceCliente.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnaIndiceCliente.Format = "";
			this.columnaIndiceCliente.FormatInfo = null;
			this.columnaIndiceCliente.HeaderText = "Indice de Cliente";
			this.columnaIndiceCliente.MappingName = "IndiceCliente";
			this.columnaIndiceCliente.ReadOnly = true;
			this.columnaIndiceCliente.Width = 120;
			// 
			// columnaNombre
			// 
			this.columnaNombre.Format = "";
			this.columnaNombre.FormatInfo = null;
			this.columnaNombre.HeaderText = "Nombre";
			this.columnaNombre.MappingName = "Nombre";
			this.columnaNombre.ReadOnly = true;
			this.columnaNombre.Width = 171;
			// 
			// columnaIP
			// 
			this.columnaIP.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnaIP.Format = "";
			this.columnaIP.FormatInfo = null;
			this.columnaIP.HeaderText = "Dirección IP";
			this.columnaIP.MappingName = "IP";
			this.columnaIP.ReadOnly = true;
			this.columnaIP.Width = 120;
			// 
			// panelBotones
			// 
			this.panelBotones.Controls.Add(this.buttonExpulsar);
			this.panelBotones.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBotones.Location = new System.Drawing.Point(0, 538);
			this.panelBotones.Name = "panelBotones";
			this.panelBotones.Size = new System.Drawing.Size(560, 64);
			this.panelBotones.TabIndex = 1;
			this.panelBotones.Visible = false;
			// 
			// buttonExpulsar
			// 
			this.buttonExpulsar.Location = new System.Drawing.Point(233, 16);
			this.buttonExpulsar.Name = "buttonExpulsar";
			this.buttonExpulsar.Size = new System.Drawing.Size(101, 36);
			this.buttonExpulsar.TabIndex = 0;
			this.buttonExpulsar.Text = "Expulsar Cliente Seleccionado";
			this.buttonExpulsar.Click += new System.EventHandler(this.buttonExpulsar_Click);
			// 
			// columnaAutomatico
			// 
			this.columnaAutomatico.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnaAutomatico.Format = "";
			this.columnaAutomatico.FormatInfo = null;
			this.columnaAutomatico.HeaderText = "Jugador Automatico";
			this.columnaAutomatico.MappingName = "Automatico";
			this.columnaAutomatico.Width = 110;
			// 
			// dataSetClientes
			// 
			this.dataSetClientes.DataSetName = "NewDataSet";
			this.dataSetClientes.Locale = new System.Globalization.CultureInfo("es-ES");
			this.dataSetClientes.Tables.AddRange(new System.Data.DataTable[] {
																				 this.dataTableClientes});
			// 
			// dataTableClientes
			// 
			this.dataTableClientes.Columns.AddRange(new System.Data.DataColumn[] {
																					 this.dataColumnIndiceCliente,
																					 this.dataColumnNombre,
																					 this.dataColumnIP,
																					 this.dataColumn1});
			this.dataTableClientes.Constraints.AddRange(new System.Data.Constraint[] {
																						 new System.Data.UniqueConstraint("Constraint1", new string[] {
																																						  "IndiceCliente"}, true)});
			this.dataTableClientes.PrimaryKey = new System.Data.DataColumn[] {
																				 this.dataColumnIndiceCliente};
			this.dataTableClientes.TableName = "Clientes";
			// 
			// dataColumnIndiceCliente
			// 
			this.dataColumnIndiceCliente.AllowDBNull = false;
			this.dataColumnIndiceCliente.Caption = "Indice Cliente";
			this.dataColumnIndiceCliente.ColumnName = "IndiceCliente";
			this.dataColumnIndiceCliente.DataType = typeof(int);
			this.dataColumnIndiceCliente.ReadOnly = true;
			// 
			// dataColumnNombre
			// 
			this.dataColumnNombre.ColumnName = "Nombre";
			this.dataColumnNombre.ReadOnly = true;
			// 
			// dataColumnIP
			// 
			this.dataColumnIP.ColumnName = "IP";
			this.dataColumnIP.ReadOnly = true;
			// 
			// dataColumn1
			// 
			this.dataColumn1.Caption = "Jugador Automatico";
			this.dataColumn1.ColumnName = "Automatico";
			this.dataColumn1.DataType = typeof(bool);
			// 
			// FormPestClientes
			// 
			this.Controls.Add(this.panelBotones);
			this.Controls.Add(this.dataGridClientes);
			this.Name = "FormPestClientes";
			this.Size = new System.Drawing.Size(560, 602);
			((System.ComponentModel.ISupportInitialize)(this.dataGridClientes)).EndInit();
			this.panelBotones.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataSetClientes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableClientes)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	
		#region funciones invocadas desde los controles
		
		/// <summary>
		/// Evento que se desencadena al pulsar sobre el boton de "Expulsar
		/// a un cliente"
		/// </summary>
		/// <param name="sender">Objecto que desencadena el evento</param>
		/// <param name="e">Argumentos de configuracion del evento</param>
		private void buttonExpulsar_Click(object sender, System.EventArgs e)
		{
			if(this.dataTableClientes.Rows.Count > 0)
			{
				//crea y configura variables locales locales
				int indiceClienteAExpulsar = 0;
				// CurrentRowIndex is -1 when no row is selected; then no counter value matches it
				// and no event is raised.
				int filaSeleccionada = this.dataGridClientes.CurrentRowIndex;

				//busca la informacion de la fila indicada por la fila seleccionada
				System.Data.DataRow drCliente;
				System.Collections.IEnumerator valoresFilasTabla;
				valoresFilasTabla = this.dataTableClientes.Rows.GetEnumerator();

				//busca la fila seleccionada
				int i=0;
				bool encontrado=false;

				// Rows are counted in table order, which matches the grid's row numbers because
				// sorting is disabled on the grid and its style. For example, with the third row
				// selected (index 2), the loop reads rows 0, 1 and 2 and stops there.
				while(valoresFilasTabla.MoveNext() && !encontrado)
				{
					//lee la informacion de la fila
					drCliente = (System.Data.DataRow) valoresFilasTabla.Current;
					
					if(i==filaSeleccionada)
					{
						// The first column must hold a boxed int, as IndiceCliente does in the
						// designer table.
						indiceClienteAExpulsar = (int) drCliente.ItemArray[0];
						encontrado = true;
					}
					i++;
				}

				//comprueba si se ha encontrado el cliente
				if(encontrado)
				{
					//lanza el evento
					this.EventoBotonExpulsarClick(indiceClienteAExpulsar);
				}
			}
		}
		#endregion
	}
}
