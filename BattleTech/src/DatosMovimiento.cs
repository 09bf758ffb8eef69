/*
 * Holds one movement order: type, destination hex, facing and MASC use, plus points, heat and a
 * hex list that start at zero or empty. It is built from a ControlMovimiento form or copied from a
 * DatosAccionMovimiento.
 */
using System;
using System.Collections;

namespace BattleTech
{
  public class DatosMovimiento
  {
    public int filaDestino;
    public int columnaDestino;
    public int ladoDestino;
    public int puntosConsumidos;
    public int calorGenerado;

    public tipoMov tipoMovimiento;
    public ArrayList listaHexagonosMovimiento;

    public bool enSuelo;
    public Boolean usarMASC;

    public DatosMovimiento(ControlMovimiento control)
    {
	  // Text that matches none of the four cases leaves tipoMovimiento at the enum's default
	  // value.
	  switch ((String)control.comboBoxMov.SelectedItem)
      {
		case "Inmovil":
		  tipoMovimiento = tipoMov.Inmovil;
		  break;
		case "Andar":
		  tipoMovimiento = tipoMov.Andar;
		  break;
		case "Correr":
		  tipoMovimiento = tipoMov.Correr;
		  break;
		case "Saltar":
		  tipoMovimiento = tipoMov.Saltar;
		  break;
      }

      this.puntosConsumidos = 0;
	  this.calorGenerado = 0;

	  // The destination text is column digits then row digits, both one-based: "0512" gives
	  // columnaDestino 4 and filaDestino 11. A text shorter than four characters makes ToCharArray
	  // throw.
	  String destCol = new String(control.textBoxDestino.Text.ToCharArray(0, 2));
	  String destFil = new String(control.textBoxDestino.Text.ToCharArray(2, 2));
	  this.columnaDestino = Convert.ToInt32(destCol) - 1;
	  this.filaDestino = Convert.ToInt32(destFil) - 1;

	  // The facing is the position of the selected item in the combo's item list.
	  this.ladoDestino = control.comboBoxLadoDestino.Items.IndexOf(control.comboBoxLadoDestino.SelectedItem);

	  this.listaHexagonosMovimiento = new ArrayList();

	  //Comprobar si usa o no el MASC
	  if (control.checkBoxMasc.Enabled)
	    this.usarMASC = control.checkBoxMasc.Checked;
      else
		this.usarMASC = false;
    }

    public DatosMovimiento(DatosAccionMovimiento datosAccionMov)
    {
      this.tipoMovimiento = datosAccionMov.tipoMovimiento;
      this.puntosConsumidos = 0;
	  this.calorGenerado = 0;

	  this.columnaDestino = datosAccionMov.columnaDestino;
	  this.filaDestino = datosAccionMov.filaDestino;
	  this.ladoDestino = datosAccionMov.ladoDestino;
	  this.listaHexagonosMovimiento = new ArrayList();
	  this.usarMASC = datosAccionMov.usarMASC;
	}
  }
}
