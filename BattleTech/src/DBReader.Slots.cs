// Fichero: DBReader.Slots.cs
// Lectura de los slots de cada localización de un mech del DrawingBoard.

using System;
using System.IO;
using System.Collections;

namespace BattleTech
{
	public partial class DBReader
	{
		// Lee los numSlots slots de la localización loc. Cada slot trae la longitud y el texto,
		// el código (65535 si no lo tiene, y entonces se busca por el texto) y el índice del
		// equipo que lo ocupa (65535 si ninguno), corregido con los movimientos de listaAux.
		private void leerSlots(int loc, int numSlots, StreamReader file, ArrayList listaAux)
		{
			// Slots already read in this location for AMLA launchers (codes 30–37) and AMCA
			// launchers (codes 38–43). An Artemis slot stores count-1, the zero-based position of
			// the launcher read before it.
			int slotsAMLA=0, slotsAMCA=0;	// Slots de lanzadores ya leídos, para los Artemis.

			for(int j=0;j<numSlots;j++)
			{
				string texto=leerString(file,leerInt(file));
				int cod=leerInt(file);
				int indice=leerInt(file);
				InfoSlot slot;

				if (cod==65535) slot=convertirDBSlot(texto);
				else slot=convertirDBSlot(cod);

				// El equipo que se movió al reparar está ahora en su nueva posición.
				if (indice==65535) indice=-1;
				// Only the first move whose origin matches is applied. Indices not moved by the
				// repair pass through unchanged.
				foreach(System.Drawing.Point p in listaAux)
					if (p.X==indice)
					{
						indice=p.Y;
						break;
					}

				if (slot.Clase==claseSlot.ARMA || slot.Clase==claseSlot.MUNICION || slot.Clase==claseSlot.EQUIPO)
					slot.IndiceEquipo=indice;
				else if (slot.Clase==claseSlot.ACTUADOR)
				{
					// Un actuador por localización aunque ocupe varios slots; el motor, uno en todo el mech.
					int k=0;
					// "Motores" matches in any location, so the engine stays one actuator for the
					// whole mech, however many locations it spans.
					while (k<mech.NumActuadores && !(mech.Actuadores[k].Codigo==slot.Codigo &&
						(mech.Actuadores[k].Loc==loc || slot.Nombre=="Motores"))) k++;
					if (k==mech.NumActuadores)
					{
						InfoActuador actuador=new InfoActuador();
						actuador.Codigo=slot.Codigo;
						actuador.Nombre=slot.Nombre;
						actuador.Clase=slot.Clase;
						actuador.Loc=loc;
						actuador.slotInicio=j;
						actuador.Tons=slot.Tons;
						actuador.Slots=0;
						mech.Actuadores[mech.NumActuadores++]=actuador;
					}
					// This runs for new and existing entries alike. A new actuator starts at
					// Slots=0, becomes 1 here, and k already equals its new index.
					mech.Actuadores[k].Slots++;
					slot.IndiceActuador=k;
				}
				else if (slot.Clase==claseSlot.ARMAFISICA)
				{
					// Las armas físicas no vienen en la lista de equipo: se añaden una vez.
					int k=0;
					while (k<mech.NumEquipo && !(mech.Equipo[k].Clase==claseSlot.ARMAFISICA &&
						mech.Equipo[k].Codigo==slot.Codigo && mech.Equipo[k].Loc==loc)) k++;
					if (k==mech.NumEquipo)
					{
						InfoEquipo arma=new InfoEquipo();
						arma.Codigo=slot.Codigo;
						arma.Nombre=slot.Nombre;
						arma.Clase=slot.Clase;
						arma.Loc=loc;
						arma.slotInicio=j;
						arma.Tons=slot.Tons;
						arma.Slots=0;
						mech.Equipo[mech.NumEquipo++]=arma;
					}
					mech.Equipo[k].Slots++;
					slot.IndiceEquipo=k;
				}

				if (slot.Nombre=="DACM")
				{
					if (loc==(int)partesMech.TI) mech.DACMTI=true;
					else if (loc==(int)partesMech.TD) mech.DACMTD=true;
					else if (loc==(int)partesMech.TC) mech.DACMTC=true;
				}

				// Cada Artemis acompaña al último lanzador de su tipo leído en la localización.
				if (slot.Codigo>=30 && slot.Codigo<=37) slotsAMLA++;
				else if (slot.Codigo>=38 && slot.Codigo<=43) slotsAMCA++;
				else if (strcomp(texto,"Artemis IV") && texto.EndsWith("[LRM]"))
				{
					slot.ArtemisTipo='L';
					slot.ArtemisPos=slotsAMLA-1;
				}
				else if (strcomp(texto,"Artemis IV") && texto.EndsWith("[SRM]"))
				{
					slot.ArtemisTipo='C';
					slot.ArtemisPos=slotsAMCA-1;
				}

				// Ends as one past the last non-empty slot. With slots 0–3 filled and 4–11 empty
				// it is 4.
				if (slot.Clase!=claseSlot.NADA) mech.SlotsOcupados[loc]=j+1;
				mech.Slots[loc][j]=slot;
			}
		}
	}
}
