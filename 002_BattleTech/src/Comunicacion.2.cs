using System;

namespace BattleTech
{
	public partial class Comunicacion
	{
		/// <summary>
		/// Método para convertir un entero en un array de 4 bytes
		/// </summary>
		/// <param name="entero"></param>
		/// <returns></returns>
		public static byte[] toByteArray(int entero)
		{
			byte[] array = new byte[4];
			array[0] = (byte)(entero >> 24);
			array[1] = (byte)(entero >> 16);
			array[2] = (byte)(entero >> 8);
			array[3] = (byte)entero;
			return array;
		}

		/// <summary>
		/// Método para convertir un array de 4 bytes en un entero
		/// </summary>
		/// <param name="array"></param>
		/// <returns></returns>
		public static int toInt(byte[] array)
		{
			return (array[0] << 24) | (array[1] << 16) | (array[2] << 8) | array[3];
		}
	}
}
