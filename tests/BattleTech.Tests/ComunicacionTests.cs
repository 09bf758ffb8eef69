/*
 * Checks the game's network code. An EstadoMech sent in reduced form must come back with the same
 * values. The receive calls must end with MiException, not keep waiting, when the other end closes
 * mid-message or sends an object that is not from the game.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using BattleTech;
using Xunit;

namespace BattleTech.Tests
{
	public class ComunicacionTests
	{
		[Fact]
		public void EstadoMechReducidoVuelveIgual()
		{
			Mech mech = new Mech();
			EstadoMech origen = new EstadoMech(2, ref mech, 3, 7, 4);
			origen.calorActual = 12;
			origen.enSuelo = true;
			origen.mechArdiendo = true;
			// A negative value checks that the reduced form keeps the sign; atascado is never set,
			// so it must come back false.
			origen.totalBlindajeInicial = -300;

			EstadoMech copia = new EstadoMech(2);
			copia.fromEstadoMechReducido(origen.toEstadoMechReducido());

			Assert.Equal(3, copia.filaMapa);
			Assert.Equal(7, copia.columnaMapa);
			Assert.Equal(4, copia.ladoHex);
			Assert.Equal(12, copia.calorActual);
			Assert.True(copia.enSuelo);
			Assert.True(copia.mechArdiendo);
			Assert.False(copia.atascado);
			Assert.Equal(-300, copia.totalBlindajeInicial);
		}

		// El otro extremo envía parte de un entero o de unos datos y cierra: la lectura acaba con una excepción
		[Fact]
		public void UnaConexionCerradaAMitadDeUnMensajeNoDejaLaLecturaEsperando()
		{
			Assert.IsType<MiException>(LeerTrasCierre(new byte[] { 0, 0 }, ns => Comunicacion.recibirEntero(ns)));
			Assert.IsType<MiException>(LeerTrasCierre(new byte[] { 0, 0, 0, 10, 1, 2, 3 }, ns => Comunicacion.recibirDatos(ns)));
		}

		// Del otro extremo sólo se reciben objetos del juego: otro objeto serializado no se crea
		[Fact]
		public void UnObjetoQueNoEsDelJuegoNoSeRecibe()
		{
			MemoryStream ms = new MemoryStream();
			new BinaryFormatter().Serialize(ms, new Hashtable());
			byte[] enviados = new byte[4 + ms.Length];
			// The payload, a serialized Hashtable, is framed the way the test expects
			// recibirObjeto to read it: its length in the first four bytes, then the serialized
			// bytes.
			Comunicacion.toByteArray((int)ms.Length).CopyTo(enviados, 0);
			ms.ToArray().CopyTo(enviados, 4);
			Assert.IsType<MiException>(LeerTrasCierre(enviados, ns => Comunicacion.recibirObjeto(ns)));
		}

		static Exception LeerTrasCierre(byte[] enviados, Func<NetworkStream, object> leer)
		{
			// Port 0 lets the system pick a free port, which is read back from LocalEndpoint when
			// the client connects.
			TcpListener escucha = new TcpListener(IPAddress.Loopback, 0);
			escucha.Start();
			try
			{
				using (TcpClient cliente = new TcpClient("127.0.0.1", ((IPEndPoint)escucha.LocalEndpoint).Port))
				using (TcpClient otro = escucha.AcceptTcpClient())
				{
					otro.GetStream().Write(enviados, 0, enviados.Length);
					// Closing the sending side after the write is what cuts the message short for
					// the reader.
					otro.Close();
					// The read runs on a task so a blocking read fails the Wait after 5000 ms
					// instead of hanging the run; Record.Exception yields the thrown exception, or
					// null, which IsType then rejects.
					Task<Exception> lectura = Task.Run(() => Record.Exception(() => leer(cliente.GetStream())));
					Assert.True(lectura.Wait(5000), "La lectura sigue esperando con la conexión cerrada");
					return lectura.Result;
				}
			}
			finally
			{
				escucha.Stop();
			}
		}
	}
}
