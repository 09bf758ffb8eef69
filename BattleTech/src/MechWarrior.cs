using System;

namespace BattleTech
{
	/// <summary>
	/// Piloto de un mech durante una partida
	/// </summary>
	public class MechWarrior
	{
		public bool consciente = true;
		public int heridas = 0;
		public int habilidadPilotaje = 5;
		public int habilidadDisparo = 4;
	}
}
