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
	}
}
