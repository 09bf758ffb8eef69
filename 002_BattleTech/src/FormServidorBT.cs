using System;
using System.Windows.Forms;

namespace BattleTech
{
	/// <summary>
	/// Ventana del servidor de BattleTech
	/// </summary>
	public class FormServidorBT : System.Windows.Forms.Form
	{
		public event delegadoBotonAceptar EventoPulsacionBotonAceptar;
		public event delegadoLimpiarJuego EventoLimpiarJuego;
		public event delegadoMatarJugador EventoMatarJugador;

		public FormServidorBT()
		{
			this.Text = "Servidor BattleTech";
			this.ClientSize = new System.Drawing.Size(600, 500);
		}
	}
}
