/*
 * Builds one weapon attack order as parallel arrays indexed by weapon position, holding each
 * weapon's item, ammo, target hex, target kind, fired flag and double-rate flag. One constructor
 * reads the choices from a ControlAtaqueArmas form. The other rebuilds them from a
 * DatosAccionAtaqueArmas by looking up stored indices in a Mech's Equipo and Slots. When
 * cogerGarrote is set, no weapon gets a target and jugadorObjetivoPrimario is -1.
 */
using System;
using System.Drawing;

namespace BattleTech
{
  public class DatosAtaqueArmas
  {
    public InfoEquipo[] vectorArmas;
    public bool[] vectorDobleCadencia;
	public InfoEquipo[] vectorMunicion;
    /// <summary>
    /// Zero-based hex per weapon; (-1,-1) marks a weapon with no target.
    /// </summary>
    public Point[] vectorObjetivos;
    public tipoObjetivo[] vectorTipoObjetivos;
    public bool[] vectorDisparadas;
    public int jugadorObjetivoPrimario;
    public bool cogerGarrote;

    /// <summary>
    /// Every entry either constructor creates in these two arrays starts at Int32.MaxValue; nothing
    /// here computes real values.
    /// </summary>
    public int[] vectorTiradasImpactarMech;
    public int[] vectorTiradasImpactarHexagono;

    public DatosAtaqueArmas(ControlAtaqueArmas control)
    {
   	  this.vectorArmas = new InfoEquipo[control.vectorArmas.Length];
   	  this.vectorMunicion = new InfoEquipo[control.vectorArmas.Length];
   	  this.vectorObjetivos = new Point[control.vectorArmas.Length];
   	  this.vectorTipoObjetivos = new tipoObjetivo[control.vectorArmas.Length];
   	  this.vectorDisparadas = new Boolean[control.vectorArmas.Length];
   	  this.vectorTiradasImpactarMech = new Int32[control.vectorArmas.Length];
   	  this.vectorTiradasImpactarHexagono = new Int32[control.vectorArmas.Length];
   	  this.vectorDobleCadencia = new Boolean[control.vectorArmas.Length];

   	  if (!control.checkBoxGarrote.Checked)
   	  {
   	    this.cogerGarrote = false;

   	    //Obtener el jugador del objetivo primario.
   	    if (control.comboBoxObjetivoPrimario.Text != "")
   	    {
 		  String texto = control.comboBoxObjetivoPrimario.Text;
		  // The player number is taken from texto.Length - 15 characters ending just before the
		  // last one: a 17-character text gives longNombre 2 and posicion 16 - 2 = 14, so
		  // characters 14 and 15 are parsed, and a non-numeric slice makes Convert.ToInt32 throw
		  // FormatException.
		  Int32 longNombre = texto.Length - 15;
		  Int32 posicion = texto.Length - 1 - longNombre;
		  this.jugadorObjetivoPrimario = Convert.ToInt32(texto.Substring(posicion, longNombre));
	    }
	    else
	      this.jugadorObjetivoPrimario = -1;

   	    for (int x = 0; x < control.vectorArmas.Length; x++)
	    {
	      this.vectorArmas[x] = control.vectorArmas[x];
	      // Ammo is stored for every weapon, fired or not, and is null when the combo has no
	      // selection.
	      this.vectorMunicion[x] = (InfoEquipo)control.vectorCombosMunicion[x].SelectedItem;
	      this.vectorTiradasImpactarMech[x] = Int32.MaxValue;
	      this.vectorTiradasImpactarHexagono[x] = Int32.MaxValue;

	      //Rellena las fichas de ataque y los tipo
	      if (control.vectorCheksArmas[x].Checked && control.vectorCombosObjetivo[x].Text != "Ninguno")
	      {
		    String a = control.vectorCombosObjetivo[x].Text;
		    // The hex text is row digits then column digits, both one-based: "0512" gives Y 4 and
		    // X 11. Point is a struct, so setting X and Y on the array element changes the stored
		    // value in place.
		    this.vectorObjetivos[x].X = Convert.ToInt32(a.Substring(2, 2)) - 1;
		    this.vectorObjetivos[x].Y = Convert.ToInt32(a.Substring(0, 2)) - 1;
		    this.vectorTipoObjetivos[x] = (tipoObjetivo)control.vectorCombosTipoObjetivo[x].SelectedItem;
		    //Hacer la doble cadencia
		    if (control.vectorArmas[x].Especial == "Ultra")
		      this.vectorDobleCadencia[x] = control.vectorCheksDobleCadencia[x].Checked;
		    else
		      this.vectorDobleCadencia[x] = false;
	  	  }
	  	  else
	  	  {
   	        this.vectorObjetivos[x].X = -1;
   	        this.vectorObjetivos[x].Y = -1;
		    this.vectorTipoObjetivos[x] = tipoObjetivo.Nada;
		    this.vectorDobleCadencia[x] = false;
	      }
          this.vectorDisparadas[x] = control.vectorCheksArmas[x].Checked;
	    }
	  }
	  else
	  {
	  	// vectorDisparadas and vectorDobleCadencia keep their default false here, so no weapon
	  	// fires.
	  	this.cogerGarrote = true;
	  	this.jugadorObjetivoPrimario = -1;
	    for (int x = 0; x < control.vectorArmas.Length; x++)
	    {
	      this.vectorArmas[x] = control.vectorArmas[x];
	      this.vectorMunicion[x] = null;
	      this.vectorTiradasImpactarMech[x] = Int32.MaxValue;
	      this.vectorTiradasImpactarHexagono[x] = Int32.MaxValue;

	      this.vectorObjetivos[x].X = -1;
	      this.vectorObjetivos[x].Y = -1;
		  this.vectorTipoObjetivos[x] = tipoObjetivo.Nada;
	    }
	  }
    }

    /// <summary>
    /// Here vectorArmas holds positions in mech.Equipo, and vectorMunicion holds (location, slot)
    /// pairs into mech.Slots. Every rejected case applies the same reset: not fired, no ammo, no
    /// double rate, target (-1,-1) and kind Nada.
    /// </summary>
    public DatosAtaqueArmas(DatosAccionAtaqueArmas datosAccionAtaArmas, Mech mech)
    {
      this.jugadorObjetivoPrimario = datosAccionAtaArmas.jugadorObjetivoPrimario;
      this.cogerGarrote = datosAccionAtaArmas.cogerGarrote;

      if (!this.cogerGarrote)
      {
        this.vectorDisparadas = new Boolean[datosAccionAtaArmas.vectorArmas.Length];
        this.vectorArmas = new InfoEquipo[datosAccionAtaArmas.vectorArmas.Length];
        this.vectorDobleCadencia = new Boolean[datosAccionAtaArmas.vectorArmas.Length];
        this.vectorMunicion = new InfoEquipo[datosAccionAtaArmas.vectorArmas.Length];
        this.vectorObjetivos = new Point[datosAccionAtaArmas.vectorArmas.Length];
        this.vectorTipoObjetivos = new tipoObjetivo[datosAccionAtaArmas.vectorArmas.Length];
        this.vectorTiradasImpactarMech = new Int32[datosAccionAtaArmas.vectorArmas.Length];
        this.vectorTiradasImpactarHexagono = new Int32[datosAccionAtaArmas.vectorArmas.Length];

        for (int x = 0; x < datosAccionAtaArmas.vectorArmas.Length; x++)
        {
          // An out-of-range index leaves vectorArmas[x] null. A valid index to an item that is not
          // of class ARMA still stores that item but clears everything else.
          if ((datosAccionAtaArmas.vectorArmas[x] >= 0) && (datosAccionAtaArmas.vectorArmas[x] < mech.Equipo.Length))
          {
            this.vectorDisparadas[x] = true;
            this.vectorArmas[x] = mech.Equipo[datosAccionAtaArmas.vectorArmas[x]];
            if (this.vectorArmas[x].Clase == claseSlot.ARMA)
            {
              //Hacer la doble cadencia
		      if (this.vectorArmas[x].Especial == "Ultra")
			    this.vectorDobleCadencia[x] = datosAccionAtaArmas.vectorDobleCadencia[x];
		      else
			    this.vectorDobleCadencia[x] = false;
            	
            	
              // Both bounds of the pair are checked before the slot's IndiceEquipo is used to
              // fetch the ammo item.
              if ((datosAccionAtaArmas.vectorMunicion[x].X >= 0) && (datosAccionAtaArmas.vectorMunicion[x].X < mech.Slots.Length) &&
                  (datosAccionAtaArmas.vectorMunicion[x].Y >= 0) && (datosAccionAtaArmas.vectorMunicion[x].Y < mech.Slots[datosAccionAtaArmas.vectorMunicion[x].X].Length))
                this.vectorMunicion[x] = mech.Equipo[mech.Slots[datosAccionAtaArmas.vectorMunicion[x].X][datosAccionAtaArmas.vectorMunicion[x].Y].IndiceEquipo];
              else
                this.vectorMunicion[x] = null;

              // A weapon keeps its target only if its ammo is of class MUNICION, or if it has no
              // ammo and its TipoArma is "Energía". For example, a non-"Energía" weapon with an
              // out-of-bounds pair is not fired.
              if ((this.vectorMunicion[x] != null && this.vectorMunicion[x].Clase == claseSlot.MUNICION) || (this.vectorMunicion[x]==null && this.vectorArmas[x].TipoArma=="Energía"))
              {
                this.vectorObjetivos[x].X = datosAccionAtaArmas.vectorObjetivos[x].X;
                this.vectorObjetivos[x].Y = datosAccionAtaArmas.vectorObjetivos[x].Y;
                this.vectorTipoObjetivos[x] = datosAccionAtaArmas.vectorTipoObjetivos[x];
              }
              else
              {
                this.vectorDisparadas[x] = false;
                this.vectorMunicion[x] = null;
                this.vectorDobleCadencia[x] = false;
                this.vectorObjetivos[x].X = -1;
                this.vectorObjetivos[x].Y = -1;
                this.vectorTipoObjetivos[x] = tipoObjetivo.Nada;
              }
            }
            else
            {
              this.vectorDisparadas[x] = false;
              this.vectorMunicion[x] = null;
              this.vectorDobleCadencia[x] = false;
              this.vectorObjetivos[x].X = -1;
              this.vectorObjetivos[x].Y = -1;
              this.vectorTipoObjetivos[x] = tipoObjetivo.Nada;
            }
          }
          else
          {
            this.vectorDisparadas[x] = false;
            this.vectorMunicion[x] = null;
            this.vectorDobleCadencia[x] = false;
            this.vectorObjetivos[x].X = -1;
            this.vectorObjetivos[x].Y = -1;
            this.vectorTipoObjetivos[x] = tipoObjetivo.Nada;
          }

          this.vectorTiradasImpactarMech[x] = Int32.MaxValue;
          this.vectorTiradasImpactarHexagono[x] = Int32.MaxValue;
        }//for
      }//if
      else
      {
        // This replaces the value copied above, so a club action never carries a primary target;
        // all per-weapon arrays are left empty.
        this.jugadorObjetivoPrimario = -1;
        this.vectorDisparadas = new Boolean[0];
        this.vectorArmas = new InfoEquipo[0];
        this.vectorDobleCadencia = new Boolean[0];
        this.vectorMunicion = new InfoEquipo[0];
        this.vectorObjetivos = new Point[0];
        this.vectorTipoObjetivos = new tipoObjetivo[0];
        this.vectorTiradasImpactarMech = new Int32[0];
        this.vectorTiradasImpactarHexagono = new Int32[0];
      }
    }
  }
}
