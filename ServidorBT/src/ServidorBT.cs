/*
 * Starts the BattleTech server window unless another process already holds the named mutex, in
 * which case it only shows a message.
 */
using System;
using System.Threading;
using BattleTech;
using System.Windows.Forms;


namespace ServidorBT
{
	public class ServidorBT
	{
		public ServidorBT()
		{
		}
		
		[STAThread]
        private static void Main()
        {
			bool createdNew;
        	Mutex instancia = new Mutex(false, "InstanciaServidorBT", out createdNew);
        	if(createdNew)
        	{
        		Application.Run(new FormServidorBT());
        		// Keeps the mutex referenced until Application.Run returns, so garbage collection
        		// cannot release it while the form is open.
        		GC.KeepAlive(instancia);
        	}
			else
        		MessageBox.Show("Ya hay un Servidor de BattleTech ejecutándose de este ordenador.");
		}
	}
}
