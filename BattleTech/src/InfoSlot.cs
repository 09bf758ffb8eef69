/*
 * Serializable content of one slot of a mech location; IndiceEquipo and IndiceActuador index
 * Mech.Equipo and Mech.Actuadores, with -1 meaning none.
 */
using System;

namespace BattleTech
{
  [Serializable]
  public class InfoSlot
  {
	public claseSlot Clase;
	public int Tama;
	public int Cantidad;
	public int Codigo;
	public String Nombre;
	public float Tons= -1.0F;
	public int IndiceEquipo = -1;
	public int IndiceActuador = -1;
	public char ArtemisTipo='E';
	public int ArtemisPos=-1;
	public int ArtemisIndiceSlotAfuse=-1;
	public int ArtemisIndiceEquipoAfuse=-1;
	public Boolean Impactado = false;
	public int pupaMunicion = 0;
  }//Clase InfoSlot

}//Namespace
