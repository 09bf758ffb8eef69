/*
 * Serializable mech definition covering movement, heat, armor, internal structure, equipment,
 * actuators and a per-location slot grid. The constructor fills every array entry with a new
 * object, so no entry is null after construction. toFile writes a subset of the fields as one
 * value per line in a fixed order. It saves only the first NumEquipo equipment entries, the first
 * NumActuadores actuators and the first SlotsOcupados[x] slots of each location.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BattleTech
{
  [Serializable] 
  public class Mech
  {
    public Color ColorMech;
    public String Nombre;
    public String Modelo;
	public int Tons;
	public int NumSlots;
	public int Andar;
	public int Correr;
	public int Esprintar;
	public int Saltar;
	public int Potencia;
	public int RadiadoresInternos;
	public int Radiadores;
	public int BaseTecnologica;
	public int NivelTecnologico;
	public int TipoMech;
	public int TipoMotor;
	public int TipoCabina;	
	public int SistemaControlTiro;
	public int TipoBlindaje;
	public int TipoEstructura;
	public int TipoRadiadores;
	public int TipoGiroscopio;
	public int TipoRetroreactores;
	public int TipoArmaFisica;
	public int MaxCalorGenerado;
	//Especial
	public long CosteTotal;
	public int ValorCombate;
	public int NumEquipo;
	public int NumArmas;

	public int SlotsBlindaje = 0;
	public int SlotsEstructura = 0;
	public Boolean MiometroTripleFuerza = false;
	public int SlotsMiometroTripleFuerza = 0;
	public Boolean MASC = false;
	public int SlotsMASC = 0;
	public Boolean SuperCargador = false;
	public Boolean NullSignature = false;
	public Boolean DACMTD = false;
	public Boolean DACMTI = false;
	public Boolean DACMTC = false;
    public Boolean LimitacionSlotTons = false;
	public Boolean AFIzda = false;
	public Boolean AFDcha = false;
	public Boolean ArtemisAMCA = false;
    public Boolean ArtemisAMLA = false;
    public Boolean ConBrazos = true;
    public Boolean HombroIzdo = true;
    public Boolean BrazoIzdo = true;
    public Boolean AntebrazoIzdo = true;
    public Boolean ManoIzda = true;
    public Boolean HombroDcho = true;
    public Boolean BrazoDcho = true;
    public Boolean AntebrazoDcho = true;
    public Boolean ManoDcha = true;

	/// <summary>
	/// Fixed sizes: 11 armor values, 8 structure values, 78 equipment entries and 48 actuators.
	/// SlotsOcupados has 12 entries, but toFile reads only the first 8.
	/// </summary>
	public int[] Blindaje = new int[11];	
	public int[] EstructuraInterna = new int[8];
	public InfoEquipo[] Equipo = new InfoEquipo[78];
	public int NumActuadores = 0;
	public InfoActuador[] Actuadores = new InfoActuador[48];
	public int[] SlotsOcupados = new int[12];
	/// <summary>
	/// Jagged by location: the constructor gives locations 2, 3 and 7 six slots each and the other
	/// five twelve.
	/// </summary>
	public InfoSlot[][] Slots = new InfoSlot[8][];

	public Mech()
	{
	  int x;
	  int y;

	  for (x=0; x<this.Equipo.Length; x++)
	    this.Equipo[x] = new InfoEquipo();
	  for (x=0; x<this.Actuadores.Length; x++)
	    this.Actuadores[x] = new InfoActuador();
	  for (x=0; x<8; x++)
  	  {
	    if ((x == 2) || (x == 3) || (x == 7))
	      this.Slots[x] = new InfoSlot[6];
	    else
	      this.Slots[x] = new InfoSlot[12];
	    for (y=0; y<this.Slots[x].Length; y++)
	      this.Slots[x][y] = new InfoSlot();
      }
	}//Constructor

	/// <summary>
	/// Any reader must take the values back in exactly this order. WriteLine writes booleans as
	/// True/False and enums by name.
	/// </summary>
	public void toFile(String fichero)
	{
	  System.IO.StreamWriter escrito = null;
	  try
	  {
	    //Antes de abrirlo y crearlo de nuevo, le quitamos los atributos de solo lectura.
	    if (System.IO.File.Exists(fichero))
		{
		  // Resetting the attributes lets a file made read-only by an earlier save be deleted.
		  System.IO.File.SetAttributes(fichero, System.IO.FileAttributes.Normal);
          System.IO.File.Delete(fichero);
		}

     	// false means overwrite, and Encoding.Default follows the system code page, so accented
     	// names depend on that setting.
     	escrito = new System.IO.StreamWriter(fichero, false, System.Text.Encoding.Default);

     	int x,y;
     	// Header line for the format; the fields follow in order.
     	escrito.WriteLine("defmechSBT");
     	escrito.WriteLine(this.Nombre);
     	escrito.WriteLine(this.Modelo);
     	escrito.WriteLine(this.Tons);
	    escrito.WriteLine(this.Potencia);
	    escrito.WriteLine(this.RadiadoresInternos);
	    escrito.WriteLine(this.Radiadores);
		escrito.WriteLine(this.MASC);
		escrito.WriteLine(this.DACMTD);
		escrito.WriteLine(this.DACMTI);
  	    escrito.WriteLine(this.DACMTC);  	    
		escrito.WriteLine(this.MaxCalorGenerado);
		
    	escrito.WriteLine(this.ConBrazos);
    	escrito.WriteLine(this.HombroIzdo);
 	   	escrito.WriteLine(this.BrazoIzdo);
   		escrito.WriteLine(this.AntebrazoIzdo);
    	escrito.WriteLine(this.ManoIzda);
    	escrito.WriteLine(this.HombroDcho);
   	   	escrito.WriteLine(this.BrazoDcho);
   		escrito.WriteLine(this.AntebrazoDcho);
    	escrito.WriteLine(this.ManoDcha);

	    for (x=0; x<11; x++)
	  	 escrito.WriteLine(this.Blindaje[x]);

	    for (x=0; x<8; x++)
	  	 escrito.WriteLine(this.EstructuraInterna[x]);

		// The count comes before the entries, and each entry takes 19 lines. Coste, BV, Especial,
		// Tons and Slots are not written.
		escrito.WriteLine(this.NumEquipo);
	    for (x=0; x<this.NumEquipo; x++)
	    {
		  escrito.WriteLine(this.Equipo[x].Codigo);
		  escrito.WriteLine(this.Equipo[x].Nombre);		  
		  escrito.WriteLine(this.Equipo[x].Clase);		  		  
		  escrito.WriteLine(this.Equipo[x].MontajeTrasero);
		  escrito.WriteLine(this.Equipo[x].Loc);
		  escrito.WriteLine(this.Equipo[x].LocSecundaria);
		  escrito.WriteLine(this.Equipo[x].TipoArma);   		  
		  escrito.WriteLine(this.Equipo[x].Calor);		  		  
		  escrito.WriteLine(this.Equipo[x].Pupa );		  
		  escrito.WriteLine(this.Equipo[x].DisparosTurno);
		  escrito.WriteLine(this.Equipo[x].Minimo);
		  escrito.WriteLine(this.Equipo[x].Corto);
		  escrito.WriteLine(this.Equipo[x].Medio);
		  escrito.WriteLine(this.Equipo[x].Largo);
		  escrito.WriteLine(this.Equipo[x].Operativo);
		  escrito.WriteLine(this.Equipo[x].CodigoArma);
		  escrito.WriteLine(this.Equipo[x].Cantidad);
		  escrito.WriteLine(this.Equipo[x].MunEspecial);
		  escrito.WriteLine(this.Equipo[x].ModDisparo);
  		}
	    escrito.WriteLine(this.NumArmas);

	    escrito.WriteLine(this.NumActuadores);
	    // Each actuator takes 5 lines; Clase, Tons and Slots are not written.
	    for(x=0; x<this.NumActuadores; x++)
	    {
		  escrito.WriteLine(this.Actuadores[x].Codigo);
		  escrito.WriteLine(this.Actuadores[x].Nombre);
		  escrito.WriteLine(this.Actuadores[x].Loc);
		  escrito.WriteLine(this.Actuadores[x].Operativo);
		  escrito.WriteLine(this.Actuadores[x].Impactos);
	    }
	    // Each location writes its occupied count and then 7 lines per slot, so 3 occupied slots
	    // take 1 + 21 lines. The count must not exceed that location's slot array length.
	    for(x=0; x<8; x++)
	    {
	  	  escrito.WriteLine(this.SlotsOcupados[x]);
	  	  for (y=0; y<this.SlotsOcupados[x]; y++)
		  {
		  	escrito.WriteLine(this.Slots[x][y].Clase);
		  	escrito.WriteLine(this.Slots[x][y].Cantidad);
		  	escrito.WriteLine(this.Slots[x][y].Codigo);
		  	escrito.WriteLine(this.Slots[x][y].Nombre);
		  	escrito.WriteLine(this.Slots[x][y].IndiceEquipo);
		  	escrito.WriteLine(this.Slots[x][y].IndiceActuador);
		  	escrito.WriteLine(this.Slots[x][y].pupaMunicion);
	  	  }
	    }

	    escrito.WriteLine(this.Andar);
	    escrito.WriteLine(this.Correr);
	    escrito.WriteLine(this.Saltar);
	    escrito.WriteLine(this.TipoRadiadores);
	    // Closing flushes the data first; the ReadOnly bit is then added to the file's existing
	    // attributes.
	    escrito.Close();
	    //Establecemos como atributo el solo lectura.
	    System.IO.File.SetAttributes(fichero, (System.IO.File.GetAttributes(fichero) |System.IO.FileAttributes.ReadOnly));
	  }
	  catch (Exception)
	  {
	    //El fichero queda cerrado y el error pasa a quien guarda
	    if (escrito != null) escrito.Close();
	    // throw; rethrows the caught exception with its original stack trace.
	    throw;
	  }
	}//ToFile
  }
}
