using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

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
			// Most significant byte first: 258 becomes {0, 0, 1, 2}.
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
			// Each byte is promoted to a non-negative int before shifting, so there is no sign
			// extension: {255, 255, 255, 255} gives -1 and {0, 0, 1, 2} gives 258. The array needs
			// at least 4 elements.
			return (array[0] << 24) | (array[1] << 16) | (array[2] << 8) | array[3];
		}

		/// <summary>
		/// Método para recibir un código (un entero) a través de un networkstream.
		/// Lanza una excepción si el otro extremo ha cerrado la conexión
		/// </summary>
		/// <param name="ns"></param>
		/// <returns></returns>
		public static int recibirCodigo(NetworkStream ns)
		{
			return toInt(leerBytes(ns, 4));
		}

		/// <summary>
		/// Lee exactamente longitud bytes; lanza una excepción si el otro extremo ha cerrado la conexión
		/// </summary>
		private static byte[] leerBytes(NetworkStream ns, int longitud)
		{
			byte[] datos = new byte[longitud];
			int count = 0;
			// Read can return fewer bytes than asked for, so keep reading until the buffer is
			// full. A 0 from Read becomes an exception, so the loop cannot repeat on a closed
			// connection.
			while (count < longitud)
				count += comprobarLeidos(ns.Read(datos, count, longitud - count));
			return datos;
		}

		/// <summary>
		/// Método para enviar un objeto serializable (BinaryFormatter) a través de un networkstream
		/// </summary>
		/// <param name="ns"></param>
		/// <param name="objeto"></param>
		public static void enviarObjeto(NetworkStream ns, object objeto)
		{
			MemoryStream ms = new MemoryStream();
			new BinaryFormatter().Serialize(ms, objeto);
			enviarDatos(ns, ms.ToArray());
		}

		/// <summary>
		/// Método para recibir un objeto enviado con enviarObjeto. Lanza una excepción si se cierra la conexión
		/// o si los datos piden un tipo que no es del juego
		/// </summary>
		/// <param name="ns"></param>
		/// <returns></returns>
		public static object recibirObjeto(NetworkStream ns)
		{
			// Same framing as enviarDatos: a 4-byte length, then exactly that many bytes.
			byte[] datos = leerBytes(ns, recibirCodigo(ns));
			BinaryFormatter formateador = new BinaryFormatter();
			formateador.Binder = new TiposDelJuego();
			return formateador.Deserialize(new MemoryStream(datos));
		}

		/// <summary>
		/// Los únicos tipos que recibirObjeto crea: los del juego y los de .NET que llevan sus objetos
		/// </summary>
		private class TiposDelJuego : SerializationBinder
		{
			private static Type[] tiposNet = {typeof(ArrayList), typeof(Color), typeof(Point)};

			public override Type BindToType(string assemblyName, string typeName)
			{
				// .NET types are matched by full name only, whatever assembly the data names;
				// anything else must come from this game's assembly.
				Type tipo = Array.Find(tiposNet, t => t.FullName == typeName);
				if (tipo == null && assemblyName == typeof(Comunicacion).Assembly.FullName)
					tipo = typeof(Comunicacion).Assembly.GetType(typeName);
				if (tipo == null)
					throw new MiException("Error en recibirObjeto. El tipo " + typeName + " no es del juego.");
				return tipo;
			}
		}

		/// <summary>
		/// Envía un mensaje: su código y, en orden, sus datos (int, bool, string con acentos,
		/// array de bytes u objeto serializable)
		/// </summary>
		/// <param name="ns"></param>
		/// <param name="codigo"></param>
		/// <param name="datos"></param>
		public static void enviarMensaje(NetworkStream ns, int codigo, params object[] datos)
		{
			// No type tags go on the wire, so the receiver must read the code and then each piece
			// with the matching recibir method in the same order: recibirEntero, recibirBool,
			// recibirStringAcentos, recibirDatos or recibirObjeto.
			enviarEntero(ns, codigo);
			foreach (object dato in datos)
				if (dato is int)
					enviarEntero(ns, (int)dato);
				else if (dato is bool)
					enviarBool(ns, (bool)dato);
				else if (dato is string)
					enviarStringAcentos(ns, (string)dato);
				else if (dato is byte[])
					enviarDatos(ns, (byte[])dato);
				else
					enviarObjeto(ns, dato);
		}
	}

	/// <summary>
	/// Mensajes del servidor a los clientes durante una partida en red
	/// </summary>
	public enum mensajeRed
	{
		/// <summary>
		/// The position of each member is the integer sent as the message code, so inserting or
		/// reordering members changes the protocol on both ends.
		/// </summary>
		InicioJuego, NuevoTurno, TextoLog, CambioViento, Hexagono, EstadoMech, AmputarMiembro, ImpactoCritico,
		Mensaje, PonerControl, QuitarControl, JuegoTerminado
	}
}
