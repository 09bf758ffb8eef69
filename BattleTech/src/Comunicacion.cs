using System;
using System.Text;
using System.Net.Sockets;

namespace BattleTech
{
	public partial class Comunicacion
	{
        /// <summary>
        /// Encoding.ASCII turns any character outside ASCII into '?', so accented text must go
        /// through the Acentos methods.
        /// </summary>
        private static Encoding ASCII = Encoding.ASCII;

		/// <summary>
		/// Método para enviar un array de datos a través de un networkstream
		/// </summary>
		/// <param name="ns"></param>
		/// <param name="datos"></param>
		public static void enviarDatos(NetworkStream ns, byte[] datos)
		{
			if (ns == null || !ns.CanWrite)
			{
				MiException mi = new MiException("Error en enviarDatos. El networkStream no es válido.");
				throw mi;
			}
			if (datos == null)
			{
				MiException mi = new MiException("Error en enviarDatos. No hay datos a enviar (null).");
				throw mi;
			}
			try
			{
				//enviamos la longitud del array de datos
				byte[] byteArray = toByteArray(datos.Length);
				// The 4-byte length goes first; recibirDatos and recibirObjeto rely on it to know
				// how many bytes follow. An empty array sends only four zero bytes.
				ns.Write(byteArray, 0, byteArray.Length);	
			
				ns.Write(datos, 0, datos.Length);
			}
			catch (Exception excepcion)
			{
				throw excepcion;
			}
		}

		/// <summary>
		/// Método d recepción de un array de bytes  a través de un networkstream
		/// </summary>
		/// <param name="ns"></param>
		/// <returns></returns>
		public static byte[] recibirDatos(NetworkStream ns)
		{
			if (ns == null || !ns.CanRead)
			{
				MiException mi = new MiException("Error en recibirDatos. El networkStream no es válido");
				throw mi;
			}
			try
			{
				int count=0;
				byte[] tamaño = new byte[4];
				while(count < tamaño.Length)
				{
					count += comprobarLeidos(ns.Read(tamaño, count, tamaño.Length - count));
				}

				// A negative length makes the array allocation throw. A length of zero returns an
				// empty array without reading further.
				int longitud = toInt(tamaño);
				count=0;
				byte[] datos = new byte[longitud];
				while(count < datos.Length)
				{
					count += comprobarLeidos(ns.Read(datos, count, datos.Length - count));
				}

				return datos;
			}
			catch (Exception exception)
			{
				throw exception;
			}
		}

		/// <summary>
		/// Método para enviar un entero a través de un networkstream
		/// </summary>
		/// <param name="ns"></param>
		/// <param name="entero"></param>
		public static void enviarEntero(NetworkStream ns, int entero)
		{
			if (ns == null || !ns.CanWrite)
			{
				MiException mi = new MiException("Error en enviarEntero. El networkStream no es válido");
				throw mi;
			}
			try
			{
				//convertimos el entero a byteArray, y lo mandamos
				byte[] byteArray = toByteArray(entero);
				ns.Write(byteArray, 0, byteArray.Length);
			}
			catch (Exception exception)
			{
				throw exception;
			}
		}

		/// <summary>
		/// Método para recibir un entero a través de un networkstream
		/// </summary>
		/// <param name="ns"></param>
		/// <returns></returns>
		public static int recibirEntero(NetworkStream ns)
		{
			if (ns == null || !ns.CanRead)
			{
				MiException mi = new MiException("Error en recibirEntero. El networkStream no es válido");
				throw mi;
			}
			try
			{
				//recibimos el entero, que es un array de bytes, y lo convertimos a int
				int count=0;
				byte[] miEntero = new byte[4];
				while(count < miEntero.Length)
				{
					count += comprobarLeidos(ns.Read(miEntero, count, miEntero.Length - count));
				}
				return toInt(miEntero);
			}
			catch (Exception exception)
			{
				throw exception;
			}
		}

		/// <summary>
		/// Método para enviar un booleano a través de un networkstream
		/// </summary>
		/// <param name="ns"></param>
		/// <param name="booleano"></param>
		public static void enviarBool(NetworkStream ns, bool booleano)
		{
			if (ns == null || !ns.CanWrite)
			{
				MiException mi = new MiException("Error en enviarEntero. El networkStream no es válido");
				throw mi;
			}
			try
			{
				//convertimos el booleano a byteArray, y lo mandamos
				byte buleano = (byte)0;
				if (booleano)
					buleano = (byte)1;
				byte[] byteArray = {buleano};
				ns.Write(byteArray, 0, byteArray.Length);
			}
			catch (Exception exception)
			{
				throw exception;
			}
		}

		/// <summary>
		/// Método para recibir un booleano a través de un networkstream
		/// </summary>
		/// <param name="ns"></param>
		/// <returns></returns>
		public static bool recibirBool(NetworkStream ns)
		{
			if (ns == null || !ns.CanRead)
			{
				MiException mi = new MiException("Error en recibirEntero. El networkStream no es válido");
				throw mi;
			}
			try
			{
				//recibimos el booleano, que es un array de bytes, y lo convertimos a bool
				int count=0;
				byte[] miEntero = new byte[1];
				while(count < miEntero.Length)
				{
					count += comprobarLeidos(ns.Read(miEntero, count, miEntero.Length - count));
				}
				bool buleano=false;
				// Only the byte 1 reads as true; any other value is false.
				if (miEntero[0] == 1)
					buleano = true;
				return buleano;
			}
			catch (Exception exception)
			{
				throw exception;
			}
		}

		/// <summary>
		/// Método para enviar un string a través de un networkstream
		/// </summary>
		/// <param name="ns"></param>
		/// <param name="str"></param>
		public static void enviarString(NetworkStream ns, string str)
		{
			if (ns == null || !ns.CanWrite)
			{
				MiException mi = new MiException("Error en enviarString. El networkStream no es válido.");
				throw mi;
			}
			if (str == null)
			{
				MiException mi = new MiException("Error en enviarString. El string a enviar es nulo (null).");
				throw mi;
			}
			try
			{
				byte[] datos = ASCII.GetBytes(str);
				// With ASCII, each character is one byte, so this count equals str.Length.
				byte[] byteArray = toByteArray(datos.Length);
				ns.Write(byteArray, 0, byteArray.Length);
				ns.Write(datos, 0, datos.Length);
			}
			catch (Exception exception)
			{
				throw exception;
			}
		}

		/// <summary>
		/// Método para recibir un string a través de un nestworkstream
		/// </summary>
		/// <param name="ns"></param>
		/// <returns></returns>
		public static string recibirString(NetworkStream ns)
		{
			if (ns == null || !ns.CanRead)
			{
				MiException mi = new MiException("Error en recibirString. El networkStream no es válido");
				throw mi;
			}
			try
			{
				//recibimos el entero que corresponde a la longitud del array de bytes que tenemos que recibir
				int count=0;
				byte[] tamaño = new byte[4];
				while(count < tamaño.Length)
				{
					count += comprobarLeidos(ns.Read(tamaño, count, tamaño.Length - count));
				}
				int longitud = toInt(tamaño);
				//recibimos ls bytes de tamaño de longitud y los convertimos a un string ASCII
				count=0;
				byte[] datos = new byte[longitud];
				while(count < datos.Length)
				{
					count += comprobarLeidos(ns.Read(datos, count, datos.Length - count));
				}
				return ASCII.GetString(datos);
			}
			catch (Exception exception)
			{
				throw exception;
			}
		}

		/// <summary>
		/// Método para enviar un string  con acentos a través de un networkstream
		/// </summary>
		/// <param name="ns"></param>
		/// <param name="str"></param>
		public static void enviarStringAcentos(NetworkStream ns, string str)
		{
			if (ns == null || !ns.CanWrite)
			{
				MiException mi = new MiException("Error en enviarString. El networkStream no es válido.");
				throw mi;
			}
			if (str == null)
			{
				MiException mi = new MiException("Error en enviarString. El string a enviar es nulo (null).");
				throw mi;
			}
			try
			{
				byte[] datos = System.Text.Encoding.UTF8.GetBytes(str);
				// The prefix is the UTF-8 byte count, not the character count: "café" is 4
				// characters but 5 bytes.
				byte[] byteArray = toByteArray(datos.Length);
				ns.Write(byteArray, 0, byteArray.Length);
				ns.Write(datos, 0, datos.Length);
			}
			catch (Exception exception)
			{
				throw exception;
			}
		}

		/// <summary>
		/// Método para recibir un string con acentos a través de un nestworkstream
		/// </summary>
		/// <param name="ns"></param>
		/// <returns></returns>
		public static string recibirStringAcentos(NetworkStream ns)
		{
			if (ns == null || !ns.CanRead)
			{
				MiException mi = new MiException("Error en recibirString. El networkStream no es válido");
				throw mi;
			}
			try
			{
				//recibimos el entero que corresponde a la longitud del array de bytes que tenemos que recibir
				int count=0;
				byte[] tamaño = new byte[4];
				while(count < tamaño.Length)
				{
					count += comprobarLeidos(ns.Read(tamaño, count, tamaño.Length - count));
				}
				int longitud = toInt(tamaño);
				//recibimos ls bytes de tamaño de longitud y los convertimos a un string UTF8
				count=0;
				byte[] datos = new byte[longitud];
				while(count < datos.Length)
				{
					count += comprobarLeidos(ns.Read(datos, count, datos.Length - count));
				}
				return System.Text.Encoding.UTF8.GetString(datos);
			}
			catch (Exception exception)
			{
				throw exception;
			}
		}

		/// <summary>
		/// Método que comprueba lo leído de un networkstream: Read devuelve 0 cuando el otro extremo ha cerrado la conexión
		/// </summary>
		/// <param name="leidos"></param>
		/// <returns></returns>
		private static int comprobarLeidos(int leidos)
		{
			// Read returns 0 only when the other end has closed the connection, and turning that
			// into an exception is what stops the read loops from repeating forever. The count is
			// returned so callers can add it in one expression.
			if (leidos == 0)
			{
				MiException mi = new MiException("La conexión se ha cerrado.");
				throw mi;
			}
			return leidos;
		}


		/// <summary>
		/// Método para meter un entero en un array de bytes
		/// </summary>
		/// <param name="dato"></param>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public static void meterIntEnArray(int dato, byte[] array, ref int index)
		{
			// The caller must size the array; Array.Copy throws ArgumentException if fewer than 4
			// bytes remain after index.
			byte[] datoArray = toByteArray(dato);
			Array.Copy(datoArray, 0, array, index, 4);
			index +=4;
		}

		/// <summary>
		/// Método para meter un booleano en un array de bytes
		/// </summary>
		/// <param name="dato"></param>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public static void meterBoolEnArray(bool dato, byte[] array, ref int index)
		{
			byte[] datoArray = new byte[1] ;
			if (dato)
				datoArray[0] = (byte)1;
			else
				datoArray[0] = (byte)0;
			Array.Copy(datoArray, 0, array, index, 1);
			index ++;
		}


		/// <summary>
		/// Método para meter un string en un array de bytes
		/// </summary>
		/// <param name="dato"></param>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public static void meterStringEnArray(string dato, byte[] array, ref int index)
		{
			//metemos la longitud del string
			byte[] datoArrayInt = toByteArray(dato.Length);
			// Layout is a 4-byte length followed by the ASCII bytes. For example, "abc" at index
			// 10 puts the length in 10..13 and the text in 14..16, and leaves index at 17. The
			// length written is the character count, which equals the byte count because ASCII
			// uses one byte per character.
			Array.Copy(datoArrayInt, 0, array, index, 4);
			//colocamos el index en el sitio adecuado
			index +=4;
			//convertimos el string en un byteArray ASCII
			byte[] datoArray = ASCII.GetBytes(dato);
			//metemos el array de bytes correspondiente al string
			Array.Copy(datoArray, 0, array, index, datoArray.Length);
			//colocamos el index en el sitio adecuado
			index +=datoArray.Length;
		}

		/// <summary>
		/// Método para sacar un int de un array de bytes
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		public static int sacarIntDeArray(byte[] array, ref int index)
		{
			//sacamos los bytes que contienen el valor del dato
			byte[] datoArray = new byte[4];
			// index only advances after the copy succeeds, so a failed read leaves it unchanged.
			Array.Copy(array, index, datoArray, 0, 4);
			index +=4;
			//convertimos el byteArray al int correspondiente y lo retornamos
			return toInt(datoArray);
		}

		/// <summary>
		/// Método para sacar un booleano de un array de bytes
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		public static bool sacarBoolDeArray(byte[] array, ref int index)
		{
			//sacamos el byte que contiene el valor del dato
			byte[] datoArray = new byte[1];
			// Same rule as recibirBool: only 1 is true.
			Array.Copy(array, index, datoArray, 0, 1);
			index +=1;
			//convertimos el byteArray al bolean correspondiente y lo retornamos
			if (datoArray[0] == 1)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Método para sacar un string de un array de bytes
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		public static string sacarStringDeArray(byte[] array, ref int index)
		{
			//sacamos el entero que vamos a convertir en el tamaño de la array que contiene el valor del dato.
			byte[] datoArrayInt = new byte[4];
			// Mirrors meterStringEnArray: read the length first, then exactly that many bytes.
			Array.Copy(array, index, datoArrayInt, 0, 4);
			index +=4;
			//convertimos el byteArray al int correspondiente al tamaño de la array de bytes del string
			int tam = toInt(datoArrayInt);
			//pillamos la array de tamaño tam que es la que contiene el valor del string
			byte[] datoArray = new byte[tam];
			Array.Copy(array, index, datoArray, 0, tam);
			index += tam;
			//convertimos el byteArray al string correspondiente y lo retornamos
			return ASCII.GetString(datoArray);
		}
	}
}
