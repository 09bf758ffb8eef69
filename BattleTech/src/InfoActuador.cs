/*
 * Serializable record of one actuator with its location and damage state.
 */
using System;

namespace BattleTech
{
  [Serializable]
  public class InfoActuador
  {
    public int Codigo;
    public String Nombre;
    public claseSlot Clase;
    public int Loc;
    public int slotInicio;
    public float Tons = -1.0F;
    public int Slots = -1;
    public Boolean Operativo = true;
    public int Impactos = 0;

    /// <summary>
    /// Gives "Nombre [loc]" plus " - KO" when not operative; otherwise it adds " - OK", or " - OK:"
    /// and the hit count, e.g. " - OK:2".
    /// </summary>
    public override string ToString()
    {
	  partesMech loc = (partesMech)this.Loc;

	  string cadena = " [" + loc + "]";
	  cadena = this.Nombre + cadena;

	  if (!this.Operativo)
	  	cadena = cadena + " - KO";
	  else
	  	if (this.Impactos == 0) cadena = cadena + " - OK";
	  	else cadena = cadena + " - OK:" + Impactos;
        return cadena;
    }
  }
}
