using System;
using System.Windows.Forms;

namespace BattleTech
{
	/// <summary>
	/// Ventana principal del cliente de BattleTech
	/// </summary>
	public class FormPrincipal : System.Windows.Forms.Form
	{
		public event delegadoBotonAceptar EventoPulsacionBotonAceptar;
		public event delegadoLimpiarJuego EventoLimpiarJuego;

		public FormPrincipal()
		{
			this.Text = "BattleTech";
			this.ClientSize = new System.Drawing.Size(1000, 700);
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new FormPrincipal());
		}
	}
}
