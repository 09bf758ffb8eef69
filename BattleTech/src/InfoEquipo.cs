/*
 * Serializable record of one equipment item, with weapon values, ammo count, location and
 * operative state; unassigned fields keep -1, "Nada" or "No".
 */
using System;

namespace BattleTech
{
  [Serializable]
  public class InfoEquipo
  {
    public int Codigo = 0;
    public String Nombre;

    public int Coste = 0;
    public int BV = 0;

    public claseSlot Clase;
    public Boolean MontajeTrasero = false;
    public int Loc = 0;
    public int LocSecundaria = -1;
    public int slotInicio = -1;

    public String TipoArma="Nada";
    public String Especial="No";
    public int CodNoOS=-1;
    public int Calor = -1;
    public int Pupa = -1;
    public int DisparosTurno = -1;
    public int Minimo = -1;
    public int Corto = -1;
    public int Medio = -1;
    public int Largo = -1;
    public float Tons = -1.0F;
    public int Slots = -1;
    public Boolean Operativo = true;
    public Boolean Artemis = false;
    public int CodigoArma = -1;
    public int Cantidad = -1;
    public String MunEspecial = "No";
	public int ModDisparo = 0;


    /// <summary>
    /// Builds "Nombre [loc]", or "Nombre [loc,locSec]" when LocSecundaria isn't -1. It adds ":
    /// Cantidad" for MUNICION items and " - KO" when not operative, with no OK suffix.
    /// </summary>
    public override string ToString()
    {
      partesMech loc = (partesMech)this.Loc;
      // CAB is printed only after LocSecundaria replaces it, so it never appears on its own.
      partesMech locSec = partesMech.CAB;

      string cadena = " [" + loc;
      if (this.LocSecundaria != -1)
      {
        locSec = (partesMech)this.LocSecundaria;
        cadena = cadena + "," + locSec + "]";
      }
      else
        cadena = cadena + "]";

      if (this.Clase == claseSlot.MUNICION)
        cadena = cadena + ": " + Cantidad.ToString();
      cadena = this.Nombre + cadena;

      if (!this.Operativo)
        cadena = cadena + " - KO";

      return cadena;
    }
  }
}
