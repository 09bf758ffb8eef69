/*
 * Reads the sample mech files with DBReader and checks names, tonnage, equipment order, slots and
 * actuators. Damaged copies must be rejected with MiException and the matching message. Those
 * copies are written to temporary files, since read takes a path, and are deleted in finally
 * blocks.
 */
using System;
using System.IO;
using System.Text;
using BattleTech;
using Xunit;

namespace BattleTech.Tests
{
	public class DBReaderTests
	{
		/// <summary>
		/// Sample files sit in a data folder beside the test assembly; FormPrincipalTests reuses
		/// this helper.
		/// </summary>
		internal static string Datos(string fichero)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", fichero);
		}

		[Fact]
		public void LeeLosMechsDeEjemploConSuEquipoYSusSlots()
		{
			Mech lancero = new DBReader().read(Datos("Lancero.dbm"));

			Assert.Equal("Lancero", lancero.Nombre);
			Assert.Equal("LNC-1A", lancero.Modelo);
			Assert.Equal(50, lancero.Tons);
			Assert.Equal(new[] { "Láser Medio", "Láser Medio", "AMLA 10", "M. AMLA 10", "CA/5", "M. CA/5", "Láser Ligero", "DACM" },
				Array.ConvertAll(lancero.Equipo, e => e.Nombre));
			Assert.Equal(5, lancero.NumArmas);
			Assert.Equal(24, lancero.Blindaje[6]);
			InfoSlot[] td = lancero.Slots[(int)partesMech.TD];
			// Twelve TD slots, with -1 for empty: equipment 4 (CA/5) fills four, then 5 (M. CA/5)
			// and 7 (DACM), six in all, which matches SlotsOcupados and DACMTD below.
			Assert.Equal(new[] { 4, 4, 4, 4, 5, 7, -1, -1, -1, -1, -1, -1 }, Array.ConvertAll(td, s => s.IndiceEquipo));
			Assert.Equal(20, td[4].Cantidad);
			Assert.Equal(5, td[4].pupaMunicion);
			Assert.Equal(6, lancero.SlotsOcupados[(int)partesMech.TD]);
			Assert.True(lancero.DACMTD);
			Assert.Equal("Cabina", lancero.Slots[(int)partesMech.CAB][2].Nombre);
			Assert.Equal(0, lancero.Slots[(int)partesMech.BI][4].IndiceEquipo);

			// Un actuador por localización (el motor, uno solo aunque ocupe 6 slots).
			Assert.Equal(21, lancero.NumActuadores);
			InfoSlot[] tc = lancero.Slots[(int)partesMech.TC];
			InfoActuador motor = lancero.Actuadores[tc[0].IndiceActuador];
			Assert.Equal("Motores", motor.Nombre);
			Assert.Equal(12.5f, motor.Tons);
			Assert.Equal(6, motor.Slots);
			// A multi-slot actuator is a single record: slots 0 and 9 of TC give the same actuator
			// index.
			Assert.Equal(tc[0].IndiceActuador, tc[9].IndiceActuador);
			InfoActuador cadera = lancero.Actuadores[lancero.Slots[(int)partesMech.PD][0].IndiceActuador];
			Assert.Equal("Cadera", cadera.Nombre);
			Assert.Equal((int)partesMech.PD, cadera.Loc);

			// En el fichero la munición del AMCA está en el índice 6: se recoloca en el 3.
			Mech centinela = new DBReader().read(Datos("Centinela.dbm"));
			Assert.Equal("Centinela", centinela.Nombre);
			Assert.Equal(35, centinela.Tons);
			Assert.Equal(5, centinela.NumEquipo);
			InfoSlot municion = centinela.Slots[(int)partesMech.TI][1];
			// The slot and the Equipo array must agree after the ammunition is moved.
			Assert.Equal(3, municion.IndiceEquipo);
			Assert.Equal("M. AMCA 4", centinela.Equipo[3].Nombre);
			Assert.Equal(8, municion.pupaMunicion);
			Assert.Equal("Radiador", centinela.Slots[(int)partesMech.PI][4].Nombre);
			Assert.False(centinela.DACMTD);
		}

		[Fact]
		public void RechazaFicherosMalFormadosConSuMensaje()
		{
			byte[] original = File.ReadAllBytes(Datos("Lancero.dbm"));

			byte[] cabecera = (byte[])original.Clone();
			// Overwriting one byte of the header is enough for the format check to reject the
			// file.
			cabecera[17] = (byte)'x';
			Assert.Equal("El fichero seleccionado no tiene el formato adecuado.", Rechazo(cabecera));

			// El slot del hombro con el código de un actuador que no es motor ni giroscopio.
			byte[] hombro = (byte[])original.Clone();
			// IndexOf on the ASCII view finds the actuator name; the two bytes right after its
			// eight characters are overwritten.
			int i = Encoding.ASCII.GetString(hombro).IndexOf("Shoulder") + 8;
			hombro[i] = 6;
			hombro[i + 1] = 0;
			Assert.Equal("Actuador no válido para el mech.", Rechazo(hombro));
		}

		[Fact]
		public void UnMechConElIndicadorDeBrazosAVerdaderoSeLee()
		{
			byte[] contenido = File.ReadAllBytes(Datos("Lancero.dbm"));
			// Tras el nombre, el modelo y otra cadena (cada uno con su longitud) vienen 258 bytes hasta el indicador
			int i = 27;
			for (int k = 0; k < 3; k++)
				i += 2 + BitConverter.ToUInt16(contenido, i);
			contenido[i + 258] = contenido[i + 259] = 0xFF;	// 65535, el verdadero del formato
			string fichero = Path.GetTempFileName();
			File.WriteAllBytes(fichero, contenido);
			try
			{
				Assert.True(new DBReader().read(fichero).ConBrazos);
			}
			finally
			{
				File.Delete(fichero);
			}
		}

		static string Rechazo(byte[] contenido)
		{
			string fichero = Path.GetTempFileName();
			File.WriteAllBytes(fichero, contenido);
			try
			{
				// Assert.Throws demands exactly MiException; no exception, or any other type,
				// fails the test.
				return Assert.Throws<MiException>(() => new DBReader().read(fichero)).Message;
			}
			finally
			{
				File.Delete(fichero);
			}
		}
	}
}
