/*
 * Holds a match's rule options as public fields with defaults, and writes part of them to a text
 * file. toFile replaces any existing file, writes a "configSBT" header and then one value per line
 * in a fixed order, and leaves the file read-only, so a reader must take the lines in that same
 * order.
 */
using System;
using System.Collections;

using System.IO;

namespace BattleTech
{
	[Serializable]
	public class DatosConfiguracion
	{
		public int MaxJugadores = 2;
		public bool Incendios = true;
		public bool Viento = true;
		public int TurnosCambioViento = 0;
		public bool AtaquesFisicosPermitidos = true;
		public bool FaseCalor = true;
		public bool DevastarBosques = true;
		public bool DerrumbarEdificios = true;
		public bool ChequeosPilotaje = true;
		public bool ChequeosPupa = true;
		public bool ChequeosDesconexion = true;
		public bool ImpactosCriticos = true;
		public bool ExplosionMunicion = true;
		public bool ApagarRadiadores = true;
		public int MaxTonelaje = 0;
		public int MaxValorCombate = 0;
		public long MaxCoste = 0;
		public bool RestringirEquipos = false;
		public ArrayList ListaCodEquiposPermitidos = new ArrayList();
		public bool limitarTiempoJugadoresNormales = true;
		public bool limitarTiempoJugadoresAutomaticos = true;
		public int tiempoJugadoresNormales = 300;
		public int tiempoJugadoresAutomaticos = 300;
		
		public DatosConfiguracion()
		{
		}

		/// <summary>
		/// dirViento is not a field of this class; it is written only when Viento is set.
		/// </summary>
		public void toFile (string fichero, int dirViento)
		{
			StreamWriter sw = null;
			try
			{
				if(File.Exists(fichero))
				{
					// A previous save leaves the file read-only, and File.Delete refuses read-only
					// files, so the attributes are reset to Normal first.
					File.SetAttributes(fichero,FileAttributes.Normal);
					File.Delete(fichero);
				}
				sw = new StreamWriter(fichero,false,System.Text.Encoding.ASCII);
			
				sw.WriteLine("configSBT");
				sw.WriteLine(this.Incendios);
				sw.WriteLine(this.Viento);
				// With wind on and dirViento 3 the line is "3"; with wind off it is "-1" whatever
				// dirViento holds.
				if(this.Viento)
					sw.WriteLine(dirViento);
				else
					sw.WriteLine(-1);
				sw.WriteLine(this.AtaquesFisicosPermitidos);
				sw.WriteLine(this.FaseCalor);
				sw.WriteLine(this.DevastarBosques);
				sw.WriteLine(this.DerrumbarEdificios);
				sw.WriteLine(this.ChequeosPilotaje);
				sw.WriteLine(this.ChequeosPupa);
				sw.WriteLine(this.ChequeosDesconexion);
				sw.WriteLine(this.ImpactosCriticos);
				sw.WriteLine(this.ExplosionMunicion);
				sw.WriteLine(this.ApagarRadiadores);
				sw.WriteLine(this.limitarTiempoJugadoresAutomaticos);
				sw.WriteLine(this.tiempoJugadoresAutomaticos);
				
				// Closing flushes the buffered lines before the finished file is marked read-only.
				sw.Close();
				File.SetAttributes(fichero,File.GetAttributes(fichero) | FileAttributes.ReadOnly);
			}
			catch(Exception)
			{
				// El fichero queda cerrado y el error pasa a quien guarda
				if(sw != null) sw.Close();
				throw;
			}
		}
	}
}
