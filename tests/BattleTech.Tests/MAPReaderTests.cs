using System;
using System.Collections;
using System.Drawing;
using System.IO;
using BattleTech;
using Xunit;

namespace BattleTech.Tests
{
	public class MAPReaderTests
	{
		static string Mapa8x8 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "Mapa8x8.bme");

		[Fact]
		public void LeeElMapaDeEjemploYCalculaLineasDeVision()
		{
			Mapa mapa = new MAPReader().read(Mapa8x8);

			Assert.Equal(8, mapa.Ancho);
			Assert.Equal(8, mapa.Alto);
			Assert.Equal(2, mapa.MapaHex[4, 4].Nivel);
			Assert.Equal(1, mapa.MapaHex[4, 5].Nivel);
			Assert.Equal(-1, mapa.MapaHex[6, 7].Nivel);
			Assert.Equal(tipoTerreno.Agua, mapa.MapaHex[6, 7].TerrenoFinal);
			Assert.Equal(tipoTerreno.Hierba, mapa.MapaHex[6, 5].TerrenoFinal);
			Assert.Equal(tipoObjeto.BosqueLigero, mapa.MapaHex[1, 1].Objeto);
			Assert.Equal(tipoObjeto.BosqueDenso, mapa.MapaHex[2, 1].Objeto);
			Assert.Equal(tipoObjeto.EdificioMedio, mapa.MapaHex[2, 5].Objeto);
			Assert.Equal(40, mapa.MapaHex[2, 5].FCEdificio);
			Assert.Equal(tipoObjeto.Nada, mapa.MapaHex[7, 7].Objeto);
			Assert.True(mapa.MapaHex[5, 3].ConCarretera);
			Assert.True(mapa.MapaHex[5, 3].Carretera[3]);
			Assert.False(mapa.MapaHex[5, 2].ConCarretera);
			// Esquina and Centro are pixel positions. For (5, 3) the centre is 29 right of and 25
			// below the corner.
			Assert.Equal(new Point(133, 280), mapa.MapaHex[5, 3].Esquina);
			Assert.Equal(new Point(162, 305), mapa.MapaHex[5, 3].Centro);

			// La recta de (0,0) a (5,3) cruza el bosque ligero y el denso, que la cortan.
			ArrayList hexagonos = mapa.HexagonosLdV(0, 0, 0, 5, 3, 0);
			Assert.Equal(new[] { new Point(1, 0), new Point(1, 1), new Point(2, 1), new Point(3, 2), new Point(4, 2), new Point(4, 3) },
				hexagonos.ToArray(typeof(Point)));
			// Index 0 tells whether there is line of sight, and the two woods block it here.
			Assert.False(mapa.LdVyCobertura(0, 0, 0, 5, 3, 0)[0]);
			Assert.True(mapa.LdVyCobertura(0, 1, 0, 4, 6, 0)[0]);
		}

		// Por una diagonal exacta cada paso da un hexágono, el peor de los dos que toca la recta
		[Fact]
		public void LaLineaDeVisionPorUnaDiagonalCuentaCadaHexagonoUnaVez()
		{
			Mapa mapa = new MAPReader().read(Mapa8x8);

			// Desde una columna impar: el bosque denso de (2,1) cuenta una vez y no corta la línea
			Assert.Equal(new[] { new Point(2, 1), new Point(3, 2), new Point(4, 2) },
				mapa.HexagonosLdV(1, 1, 1, 4, 3, 1).ToArray(typeof(Point)));
			Assert.True(mapa.LdVyCobertura(1, 1, 1, 4, 3, 1)[0]);
			// Desde una columna par: la colina de nivel 2 de (4,4), junto a la recta, la corta
			Assert.Equal(new[] { new Point(3, 2), new Point(3, 3), new Point(4, 4) },
				mapa.HexagonosLdV(2, 2, 1, 5, 4, 1).ToArray(typeof(Point)));
			Assert.False(mapa.LdVyCobertura(2, 2, 1, 5, 4, 1)[0]);
		}

		[Fact]
		public void RechazaCabeceraAjenaYMapaIncompleto()
		{
			string[] lineas = File.ReadAllLines(Mapa8x8);
			string fichero = Path.GetTempFileName();
			try
			{
				// A first line other than the expected header is refused with MiException.
				File.WriteAllLines(fichero, new[] { "mapaSBT" });
				Assert.Equal("El fichero seleccionado no tiene el formato adecuado.",
					Assert.Throws<MiException>(() => new MAPReader().read(fichero)).Message);

				// Sin el último hexágono.
				File.WriteAllLines(fichero, new ArraySegment<string>(lineas, 0, lineas.Length - 71));
				Assert.Throws<EndOfStreamException>(() => new MAPReader().read(fichero));
			}
			finally
			{
				File.Delete(fichero);
			}
		}
	}
}
