/*
 * Holds a bitmap, two integers and a boolean that starts false.
 */
using System.Drawing;

namespace BattleTech {
	public class ElementoListaPintar {
		public Bitmap bm;
		public int filHex;
		public int colHex;
		public bool pintar = false;

	}


}
