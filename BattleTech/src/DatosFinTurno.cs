/*
 * Collects end-of-turn choices: how many radiadores to switch off and on, which ammo items are
 * expelled and whether to drop the club. They come either from a ControlFinalTurno form or from a
 * DatosAccionFinalTurno whose indices are resolved against a Mech.
 */
using System;

namespace BattleTech
{
  public class DatosFinTurno
  {
    public int numRadiadoresApagar = 0;
    public int numRadiadoresEncender = 0;
    public Boolean[] vectorExpulsadas;
    public InfoEquipo[] vectorMunicion;
    public Boolean soltarGarrote;

    public DatosFinTurno(ControlFinalTurno control)
    {
      // Each count stays 0 unless its checkbox is ticked and an item is selected; the selected
      // item is unboxed as int.
      if (control.checkBoxApagar.Checked && control.comboBoxNumApagar.SelectedItem != null)
        numRadiadoresApagar = (int)control.comboBoxNumApagar.SelectedItem;
      if (control.checkBoxEncender.Checked && control.comboBoxNumEncender.SelectedItem != null)
        numRadiadoresEncender = (int)control.comboBoxNumEncender.SelectedItem;

   	  this.vectorExpulsadas = new Boolean[control.vectorChecks.Length];
      for (int x = 0; x < control.vectorChecks.Length; x++)
        this.vectorExpulsadas[x] = control.vectorChecks[x].Checked;

      // This stores the form's own array reference, not a copy.
      this.vectorMunicion = control.vectorMunicion;
      this.soltarGarrote = control.checkBoxSoltarGarrote.Checked;
    }

    public DatosFinTurno(DatosAccionFinalTurno datosAccionFinTurno, Mech mech)
    {
      this.numRadiadoresApagar = datosAccionFinTurno.numRadiadoresApagar;
      this.numRadiadoresEncender = datosAccionFinTurno.numRadiadoresEncender;
      this.vectorExpulsadas = new Boolean[datosAccionFinTurno.vectorMunicion.Length];
      this.vectorMunicion = new InfoEquipo[datosAccionFinTurno.vectorMunicion.Length];

      // Here the input entries are indices into mech.Equipo; an out-of-range index leaves that
      // entry false and null.
      for (int x = 0; x < datosAccionFinTurno.vectorMunicion.Length; x++)
        if ((datosAccionFinTurno.vectorMunicion[x] >= 0) && (datosAccionFinTurno.vectorMunicion[x] < mech.Equipo.Length))
        {
          this.vectorExpulsadas[x] = true;
          this.vectorMunicion[x] = mech.Equipo[datosAccionFinTurno.vectorMunicion[x]];
        }
      this.soltarGarrote = datosAccionFinTurno.soltarGarrote;
    }
  }
}
