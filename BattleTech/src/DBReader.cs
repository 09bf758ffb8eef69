// Fichero: DBReader.cs
// Permite convertir un mech desde el Formato del DrawingBoard en
// un Mech en memoria. La BD que hace de intermediaria es la BattleTechBD.mdb

using System;
using System.IO;		// Para trabajar con ficheros binarios.
using System.Collections;		// Para las listas de equipo

namespace BattleTech
{
	//******************DBReader******************
	
	public partial class DBReader
	{
		// Atributos estáticos
		private static string directorioAplicacion = System.Windows.Forms.Application.StartupPath;

		// Instanciamos el objeto conexion a esa BD, extrayendo el directorio de la aplicación.
		private System.Data.OleDb.OleDbConnection conexion = new System.Data.OleDb.OleDbConnection
			("Provider=Microsoft.Jet.OLEDB.4.0;Jet OLEDB:System database=" + 
			Path.Combine(directorioAplicacion, "bd", "BATTLETECH.mdw") + ";Password=<PASSWORD>;User ID=usuario_bd;Data Source=" + 
			Path.Combine(directorioAplicacion, "bd", "BattleTechBD.mdb"));
		/// <summary>
		/// One reader is shared by every lookup. Each query closes it before the next ExecuteReader
		/// on the same connection.
		/// </summary>
		private System.Data.OleDb.OleDbDataReader myDataReader = null;

		private Mech mech;		// El mech por defecto con el que vamos a trabajar.

		System.Data.OleDb.OleDbCommand orden;	// Y el comando de lectura.

		//Función que devuelve un String en el que ha leido gracias a la longitud Len.
		//Se emplea bastante para leer los Strings que identifican un fichero.
		private String leerString(StreamReader file,int Len)	
		{
			int i=0;
			char[] a=new char[Len];
				
			for(i=0;i<Len;i++)
				a[i]=(char)file.BaseStream.ReadByte();
    
			return new string(a);
    		
				
		}
	
		//Función que devuelve un entero en el que ha leido.
		//Se emplea bastante para leer números de dos bytes, es decir 
		//hasta 0xFFFF -> 65535. Como no son datos muy elevados así los leemos.
		//Hay otra función que lee cuatro bytes.
		private int leerInt(StreamReader file)
		{
			// This is a little-endian unsigned 16-bit value. Bytes 0x34, 0x12 give 0x1234 = 4660,
			// and the maximum is 65535, which the format uses as "none" or "on".
			int d;

			d=file.BaseStream.ReadByte();
			d+=file.BaseStream.ReadByte()*256;

			return d;
		}

		// Usamos esta función para leer 4 bytes.
		// Necesaria para los 32 bits del CosteTotal.
		private long leerLong (StreamReader file)
		{
			long l;

			l = file.BaseStream.ReadByte();
			l+=file.BaseStream.ReadByte()*256;
			l+=file.BaseStream.ReadByte()*256*256;
			l+=file.BaseStream.ReadByte()*256*256*256;

			return l;
		}
		
		
		
	
		// Función que lee un elemento de equipo del archivo y lo convierte a codigo DB.
		// Para ello busca su código en las tablas Equipo, Armas y Municiones, y una vez
		// encontrado lo carga en memoria. De paso determina la clase del elemento. Si no
		// se encuentra en ninguna de las tablas se devuelve con clase NADA.
		private InfoEquipo convertirDBEquipo(StreamReader file, out int indice)
		{
			// Código del equipo, arma o municion.
			int Codigo,
				tipoequipoW, // Tipo del equipo.
				Localiz2;	// Localización 2 del slot.

			InfoEquipo inf = new InfoEquipo();
			
			
			// Leemos el código, y luego buscamos en las tablas qué equipo/arma es.
			Codigo=leerInt(file);	
			
			// The index is returned raw, and 65535 is not translated here. The caller rejects
			// anything outside the Equipo array.
			indice=leerInt(file);	// El indice del equipo, para cuando estamos reparando el fichero.
			
			
			
			// Dato que no usamos.
			leerInt(file);
			
			// Tipo del equipo.
			tipoequipoW = leerInt(file);
		
			
			
			
			// Desechamos los 6 bytes siguientes.
			leerString(file,6);

			// Leemos las dos posiciones del equipo
			inf.Loc=leerInt(file);
			Localiz2 = leerInt(file);

			// Según el tipo, la segunda posición es la localización secundaria
			// o el slot de inicio.
			if (tipoequipoW != 1)
			{
				inf.LocSecundaria = Localiz2;
				inf.slotInicio = -1;	// Nos quedamos sin posición.
			}
			else
			{
				inf.LocSecundaria = -1;
				inf.slotInicio = Localiz2;
			} 

			

			

			// Con otro tipo hay un dato más que desechamos.
			if (tipoequipoW != 1) leerInt(file);

			// 65535 indica montaje trasero.
			if (leerInt(file)==65535)
			{
				inf.MontajeTrasero = true;
			}
			else
			{
				inf.MontajeTrasero = false;
			} 
			

				
				
			// Saltamos los 8 bytes que advienen.
			leerString(file,8);

			// Primero probamos si es un equipo
			inf.Clase = claseSlot.EQUIPO;
			// A Codigo of -1 means not found. Lookup goes Equipo, then Armas, then Municiones, and
			// the first table holding the code decides the class.
			inf.Codigo = -1;

					
			// Los codigos de equipo no tienen por qué ser consecutivos, así que 
			// buscamos en la tabla Equipo.
			orden = new System.Data.OleDb.OleDbCommand("select * from Equipo where Codigo=" + Codigo.ToString(), conexion);			
			 
            		
			try
			{			
				myDataReader = orden.ExecuteReader();

			
				if (myDataReader.Read())
				{
					inf.Codigo = myDataReader.GetInt32(0);
					inf.Nombre = myDataReader.GetString(3);
					inf.Tons = (float)Decimal.ToDouble(myDataReader.GetDecimal(4));
					inf.Slots = myDataReader.GetInt32(5);
					inf.Coste = myDataReader.GetInt32(6);
					inf.BV = myDataReader.GetInt32(7);

					// Los slots del MASC dependen del peso del bicho.
					if (inf.Nombre=="MASC") 
					{
						float div = mech.Tons/20f;
						inf.Slots=(int)Math.Ceiling(div);
					}

				}
				
			}		
			
			// Problemas con la conexión o la sentencia
			catch(System.Exception msg)
			{	
				System.Windows.Forms.MessageBox.Show(msg.ToString());
				if (myDataReader!= null) myDataReader.Close();
				if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
				// Any database error shows the exception and ends the process with code -1, so
				// this method never returns from a failed query.
				Environment.Exit(-1);
			}

			if (myDataReader!= null) myDataReader.Close();


			// Encontrado un equipo
			if (inf.Codigo != -1) return inf;
						


			
			
			
			// Si no era un equipo, lo más probable es que sea un arma
			inf.Clase = claseSlot.ARMA;
			inf.Cantidad = 0;
			inf.Codigo = -1;


			orden = new System.Data.OleDb.OleDbCommand("select * from Armas where Codigo=" + Codigo.ToString(), conexion);			
			 
            		
			try
			{			
				myDataReader = orden.ExecuteReader();

			
				if (myDataReader.Read())
				{
					inf.Codigo = myDataReader.GetInt32(0);
					inf.Nombre = myDataReader.GetString(1);
					inf.TipoArma = myDataReader.GetString(2);
					inf.Especial = myDataReader.GetString(3);
					inf.CodNoOS = myDataReader.GetInt32(4);
					inf.Calor = myDataReader.GetInt32(5);
					inf.Pupa = myDataReader.GetInt32(6);
					inf.DisparosTurno = myDataReader.GetInt32(7);
					inf.Minimo = myDataReader.GetInt32(8);
					inf.Corto = myDataReader.GetInt32(9);
					inf.Medio  = myDataReader.GetInt32(10);
					inf.Largo = myDataReader.GetInt32(11);
					inf.Tons = (float)Decimal.ToDouble(myDataReader.GetDecimal(12));
					inf.Slots  = myDataReader.GetInt32(13);
					inf.Coste  = myDataReader.GetInt32(14);
					inf.BV  = myDataReader.GetInt32(15);

					// Only launcher codes 30–37 take the AMLA flag and 38–43 the AMCA flag. Both
					// flags come from the header, which is read earlier.
					if (((inf.Codigo>=30)&&(inf.Codigo<=37))&&(mech.ArtemisAMLA)) inf.Artemis = true;
					else if (((inf.Codigo>=38)&&(inf.Codigo<=43))&&(mech.ArtemisAMCA)) inf.Artemis = true;
					
				}
				
			}		
			
			// Problemas con la conexión o la sentencia
			catch(System.Exception msg)
			{	
				System.Windows.Forms.MessageBox.Show(msg.ToString());
				if (myDataReader!= null) myDataReader.Close();
				if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
				Environment.Exit(-1);
			}
			
			
			if (myDataReader!= null) myDataReader.Close();

					

			// Encontrado un arma
			if (inf.Codigo != -1) return inf;
						
			
					
			
			
			// ¿Municion? Probablemente.
			inf.Clase=claseSlot.MUNICION;
			inf.Codigo = -1;


			orden = new System.Data.OleDb.OleDbCommand("select * from Municiones where Codigo=" + Codigo.ToString(), conexion);			
			 
            		
			try
			{			
				myDataReader = orden.ExecuteReader();

			
				if (myDataReader.Read())
				{
					inf.Codigo = myDataReader.GetInt32(0);
					inf.Nombre = myDataReader.GetString(1);
					inf.CodigoArma = myDataReader.GetInt32(2);
					inf.Cantidad = myDataReader.GetInt32(3);
					inf.ModDisparo = myDataReader.GetInt32(4);
					inf.MunEspecial = myDataReader.GetString(5);
					inf.Tons = (float)Decimal.ToDouble(myDataReader.GetDecimal(6));
					inf.Slots = myDataReader.GetInt32(7);
					inf.Coste = myDataReader.GetInt32(8);
					inf.BV = myDataReader.GetInt32(9);
				}
				
			}		
			
			// Problemas con la conexión o la sentencia
			catch(System.Exception msg)
			{	
				System.Windows.Forms.MessageBox.Show(msg.ToString());
				if (myDataReader!= null) myDataReader.Close();
				if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
				Environment.Exit(-1);
			}


			if (myDataReader!= null) myDataReader.Close();


			// Encontrado un código de municion
			if (inf.Codigo != -1) return inf;
		
			
			

		

			// Si no era nada de todo según la tabla pues no era un slot válido
			inf.Clase = claseSlot.NADA;
			// The record has already been consumed, so the stream stays aligned even when the item
			// is unknown and read() skips it.
			return inf;
	
		}
		
		// Función que comprueba si una carácter cualquiera es letra o no, para no
		// distinguir mayúsculas y minúsculas.
		private bool esLetra(char input)
		{
			// Only ASCII letters count, so accented letters and 'ñ' are not treated as letters.
			if ((input>='a')&&(input<='z')) return true;
			if ((input>='A')&&(input<='Z')) return true;
			return false;
		}



		// Función boolena que me indica si los caracteres de una cadena son iguales
		// termina cuando se le acaban los caracteres de la segunda, la cual tiene 
		// que ser la más pequeña para que termine de comparar.
		// Devuelve true si son iguales, false en caso contrario.
		// Precondiciones: s.length>=Comp.length
		// Postcondiciones: Ninguna conocida.
		private bool strcomp(string s,string Comp)
		{
			// No creo que ninguno de los slots que tenga que comprobar tenga 
			// entre 65535 caracteres
			int i,k=0,
				Len = Comp.Length, Lens=s.Length;
			
			// En caso de que tengamos menos caracteres en s que en Comp (nunca debería
			// suceder) salimos con false
			if (Lens<Len) return false;

			// 32 is the distance between 'a' and 'A'.
			int tam = 'a'-'A';
			int tam2 = -'a'+'A';

			for(i=0;i<Len;i++)
				if (s[i]==Comp[i]) k++;
				else 
				{
					if(esLetra(s[i])&&s[i]==Comp[i]+tam) k++;
					if(esLetra(s[i])&&s[i]==Comp[i]+tam2) k++;
				}
				

			// True only when every compared char matched. An empty Comp always gives true.
			if (Len-k==0) return true;
			
			return false;
		}



		// Función que convierte el texto de un slot en un slot válido según la BD,
		// buscándolo por su texto en las tablas de Actuadores, Equipo y ArmasFisicas.
		private InfoSlot convertirDBSlot(string s)
		{
			InfoSlot slot = new InfoSlot();

			slot.Clase = claseSlot.ACTUADOR;
			slot.Codigo = -1;


			// Lookup by text goes Actuadores, then Equipo, then ArmasFisicas. The first table with
			// the text wins.
			orden = new System.Data.OleDb.OleDbCommand("select * from Actuadores where Texto=?", conexion);			
			orden.Parameters.AddWithValue("@Texto", s);
            		
			try
			{			
				myDataReader = orden.ExecuteReader();

			
				if (myDataReader.Read())
				{
					slot.Codigo = myDataReader.GetInt32(0);
					slot.Nombre = myDataReader.GetString(3);
					slot.Tons = (float)Decimal.ToDouble(myDataReader.GetDecimal(4));
				} 
				
			}		
			
			// Problemas con la conexión o la sentencia
			catch(System.Exception msg)
			{	
				System.Windows.Forms.MessageBox.Show(msg.ToString());
				if (myDataReader!= null) myDataReader.Close();
				if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
				Environment.Exit(-1);
			}
			

			if (myDataReader!= null) myDataReader.Close();


			// Encontrado un código de actuador
			if (slot.Codigo != -1) return slot;
			
						




			slot.Clase = claseSlot.EQUIPO;
			slot.Codigo = -1;


			orden = new System.Data.OleDb.OleDbCommand("select * from Equipo where Texto=?", conexion);			
			orden.Parameters.AddWithValue("@Texto", s);
            		
			try
			{			
				myDataReader = orden.ExecuteReader();

			
				if (myDataReader.Read())
				{
					slot.Codigo = myDataReader.GetInt32(0);
					slot.Nombre = myDataReader.GetString(3);
					slot.Tons = (float)Decimal.ToDouble(myDataReader.GetDecimal(4));
				} 
				
			}		
			
			// Problemas con la conexión o la sentencia
			catch(System.Exception msg)
			{	
				System.Windows.Forms.MessageBox.Show(msg.ToString());
				if (myDataReader!= null) myDataReader.Close();
				if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
				Environment.Exit(-1);
			}
			

			if (myDataReader!= null) myDataReader.Close();


			// Encontrado un código de equipo
			if (slot.Codigo != -1) return slot;
			
				 






			slot.Clase = claseSlot.ARMAFISICA;
			slot.Codigo = -1;


			orden = new System.Data.OleDb.OleDbCommand("select * from ArmasFisicas where Texto=?", conexion);			
			orden.Parameters.AddWithValue("@Texto", s);
            		
			try
			{			
				myDataReader = orden.ExecuteReader();

			
				if (myDataReader.Read())
				{
					slot.Codigo = myDataReader.GetInt32(0);
					slot.Nombre = myDataReader.GetString(2);
					// El hacha y las espadas calculan su valor en función de la tonelada
					// del mech.
					float valor = 0;
					// The hatchet weighs tons/15 rounded up, so 50 tons gives 3.33, which becomes
					// 4.
					if (slot.Nombre=="Hacha")
					{
						// Se redondea para arriba.
						valor = mech.Tons/15f; 
						slot.Tons= (int)Math.Ceiling(valor);
					}
					else if (slot.Nombre=="Espada")
					{	
						// The sword weighs tons/20 rounded up to the next half ton. 45 gives 2.25,
						// which becomes 2.5; 55 gives 2.75, which becomes 3; 50 stays 2.5.
						valor = mech.Tons/20f; 
						int parte_entera = (int) valor;
						float decimales = valor - parte_entera;
						if (decimales>0 && decimales<=0.5) slot.Tons= parte_entera+0.5f;
						else if (decimales>0.5) slot.Tons= parte_entera+1;
						else slot.Tons=valor;
						
					}
				} 
				
			}		
			
			// Problemas con la conexión o la sentencia
			catch(System.Exception msg)
			{	
				System.Windows.Forms.MessageBox.Show(msg.ToString());
				if (myDataReader!= null) myDataReader.Close();
				if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
				Environment.Exit(-1);
			}
		

			if (myDataReader!= null) myDataReader.Close();


			// Encontrado un código de arma física
			if (slot.Codigo != -1) return slot;
			
				 








			// Ni idea de lo que era
			slot.Clase = claseSlot.NADA;
			return slot;

		}




		private InfoSlot convertirDBSlot(int cod)
		{
			// Función que convierte el código del slot del DrawingBoard en 
			// código de BD leyendo la tabla correspondiente. Mucho más sencillo el método
			// que usa los códigos diferentes de las distintas partes.
			
			InfoSlot slot = new InfoSlot();

			slot.Clase = claseSlot.NADA;
			slot.Codigo = -1;

			// Code -1 gives an empty NADA slot without querying.
			if (cod==-1) return slot;



			// Lookup by code goes Actuadores, Equipo, Armaduras, Armas, then Municiones. The first
			// match wins.
			slot.Clase = claseSlot.ACTUADOR;
			slot.Codigo = -1;


			orden = new System.Data.OleDb.OleDbCommand("select * from Actuadores where Codigo=" + cod.ToString(), conexion);			
			 
            		
			try
			{			
				myDataReader = orden.ExecuteReader();

			
				if (myDataReader.Read())
				{
					slot.Codigo = myDataReader.GetInt32(0);
					slot.Nombre = myDataReader.GetString(3);
				} 
				
			}		
			
			// Problemas con la conexión o la sentencia
			catch(System.Exception msg)
			{	
				System.Windows.Forms.MessageBox.Show(msg.ToString());
				if (myDataReader!= null) myDataReader.Close();
				if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
				Environment.Exit(-1);
			}
			

			if (myDataReader!= null) myDataReader.Close();


			// Encontrado un código de actuador
			if (slot.Codigo != -1)
			{
				// Para determinar el peso del actuador de Motor/Giroscopio
				if (slot.Nombre=="Motores")
				{
					// The engine weight comes from the Motores row for this Potencia. Column 1 is
					// for TipoMotor 0 and column 2 for TipoMotor 1. With no row the weight stays
					// 0.
					orden = new System.Data.OleDb.OleDbCommand("select * from Motores where Potencia=" + mech.Potencia.ToString(), conexion);
					try
					{
						myDataReader = orden.ExecuteReader();

						if (myDataReader.Read())
						{
							if (mech.TipoMotor==0)
								slot.Tons  = (float)Decimal.ToDouble(myDataReader.GetDecimal(1));
							else if (mech.TipoMotor==1)
								slot.Tons  = (float)Decimal.ToDouble(myDataReader.GetDecimal(2));
						}
				
					}		
			
						// Problemas con la conexión o la sentencia
					catch(System.Exception msg)
					{	
						System.Windows.Forms.MessageBox.Show(msg.ToString());
						if (myDataReader!= null) myDataReader.Close();
						if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
						Environment.Exit(-1);
					}

			

				}
				else if (slot.Nombre=="Giroscopio") 
				{
					// Una tonelada por cada 100 de potencia, redondeando hacia arriba
					float div = mech.Potencia/100f; 
					// The gyroscope weighs one ton per 100 Potencia, rounded up, so 250 gives 3.
					slot.Tons= Convert.ToInt32(Math.Ceiling(div));
				}

				else 
				{
					// An actuator found by code must be the engine or the gyroscope. Any other
					// closes the connection and throws MiException, which leaves read() as an
					// exception.
					if (myDataReader!= null) myDataReader.Close();
					if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();

					// Lanzamos excepción para que la capture la clase cliente y la trate más
					// ordenadamente.
					MiException m = new MiException("Actuador no válido para el mech.");
					throw m;
				}

				// This closes the reader left open by the Motores query.
				if (myDataReader!= null) myDataReader.Close();
				return slot;
			}
			



			
			slot.Clase = claseSlot.EQUIPO;
			slot.Codigo = -1;


			orden = new System.Data.OleDb.OleDbCommand("select * from Equipo where Codigo=" + cod.ToString(), conexion);			
			 
            		
			try
			{			
				myDataReader = orden.ExecuteReader();

			
				if (myDataReader.Read())
				{
					slot.Codigo = myDataReader.GetInt32(0);
					slot.Nombre = myDataReader.GetString(3);
					slot.Tons = (float)Decimal.ToDouble(myDataReader.GetDecimal(4));

					// El peso del MASC depende del peso del bicho.
					if (slot.Nombre=="MASC") 
					{
						// Redondeamos al entero más cercano.
						float valor = mech.Tons/20f; 
						// MASC weight is tons/20 rounded to the nearest integer, with .5 going up.
						// 50 tons gives 2.5, which becomes 3; 45 gives 2.25, which becomes 2.
						int parte_entera = mech.Tons/20;

						float decimales = valor - parte_entera;
						if (decimales>=0.5)
							slot.Tons = (int)Math.Ceiling(valor); // Hay que redondear para arriba
						else
							slot.Tons = (int)Math.Floor(valor); // Hay que redondear para abajo
					}


					// Tonnage is a multiple of 5, so these bands cover 20–100 with no gap. Below
					// 20 the table weight is kept.
					if (slot.Nombre=="Retroreactor") 
					{
						// El peso de los Retroreactores depende del tonelaje.
						// Solo hay tres valores:
						if (mech.Tons>=20&&mech.Tons<=55)			slot.Tons=0.5f;
						else if (mech.Tons>=60&&mech.Tons<=85)		slot.Tons=1;
						else if (mech.Tons>=90&&mech.Tons<=100)		slot.Tons=2;
					}


					// Con radiadores dobles cambiamos nombre y código.
					if (slot.Nombre=="Radiador" && mech.TipoRadiadores==1) 
					{
						// The new name is what comprobarConstruccionMech counts as a mounted
						// double heat sink.
						slot.Nombre = "Radiador Doble";
						slot.Codigo = 831;
					}

				} 
				
			}		
			
			// Problemas con la conexión o la sentencia
			catch(System.Exception msg)
			{	
				System.Windows.Forms.MessageBox.Show(msg.ToString());
				if (myDataReader!= null) myDataReader.Close();
				if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
				Environment.Exit(-1);
			}
			

			if (myDataReader!= null) myDataReader.Close();


			// Encontrado un código de equipo
			if (slot.Codigo != -1) return slot;
			
			


			





			slot.Clase = claseSlot.ARMADURA;
			slot.Codigo = -1;


			orden = new System.Data.OleDb.OleDbCommand("select * from Armaduras where Codigo=" + cod.ToString(), conexion);			
			 
			
			try
			{			
				myDataReader = orden.ExecuteReader();

			
				if (myDataReader.Read())
				{
					slot.Codigo = myDataReader.GetInt32(0);
					slot.Nombre = myDataReader.GetString(1);
				} 
				
			}		
			
			// Problemas con la conexión o la sentencia
			catch(System.Exception msg)
			{	
				System.Windows.Forms.MessageBox.Show(msg.ToString());
				if (myDataReader!= null) myDataReader.Close();
				if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
				Environment.Exit(-1);
			}
			

			if (myDataReader!= null) myDataReader.Close();


			// Encontrado un código de armadura
			if (slot.Codigo != -1) return slot;
			
				
			






			slot.Clase = claseSlot.ARMA;
			slot.Codigo = -1;


			orden = new System.Data.OleDb.OleDbCommand("select * from Armas where Codigo=" + cod.ToString(), conexion);			
			 
			
			try
			{			
				myDataReader = orden.ExecuteReader();

			
				if (myDataReader.Read())
				{
					slot.Codigo = myDataReader.GetInt32(0);
					slot.Nombre = myDataReader.GetString(1);
					slot.Tons = (float)Decimal.ToDouble(myDataReader.GetDecimal(12));
				} 
				
			}		
			
			// Problemas con la conexión o la sentencia
			catch(System.Exception msg)
			{	
				System.Windows.Forms.MessageBox.Show(msg.ToString());
				if (myDataReader!= null) myDataReader.Close();
				if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
				Environment.Exit(-1);
			}
			

			if (myDataReader!= null) myDataReader.Close();


			// Encontrado un código de arma
			if (slot.Codigo != -1) return slot;
			
			


			






			slot.Clase = claseSlot.MUNICION;
			slot.Codigo = -1;
			int CodArma = 0;	// Ahora necesitamos el CodArma para calcular
			// el daño de la municion

			

			orden = new System.Data.OleDb.OleDbCommand("select * from Municiones where Codigo=" + cod.ToString(), conexion);			
			 
			
			try
			{			
				myDataReader = orden.ExecuteReader();

			
				if (myDataReader.Read())
				{
					slot.Codigo = myDataReader.GetInt32(0);
					slot.Nombre = myDataReader.GetString(1);
					CodArma = myDataReader.GetInt32(2);
					slot.Cantidad = myDataReader.GetInt32(3);
					slot.Tons = (float)Decimal.ToDouble(myDataReader.GetDecimal(6));
				} 
				
			}		
			
			// Problemas con la conexión o la sentencia
			catch(System.Exception msg)
			{	
				System.Windows.Forms.MessageBox.Show(msg.ToString());
				if (myDataReader!= null) myDataReader.Close();
				if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
				Environment.Exit(-1);
			}
			

			if (myDataReader!= null) myDataReader.Close();



			orden = new System.Data.OleDb.OleDbCommand("select * from Armas where Codigo=" + CodArma.ToString(), conexion);			
			 
			
			try
			{			
				myDataReader = orden.ExecuteReader();

			
				if (myDataReader.Read())
				{
					// Damage per ammo slot is the weapon's Pupa (column 6) times DisparosTurno
					// (column 7). For example 5 × 2 = 10.
					slot.pupaMunicion = myDataReader.GetInt32(6)*myDataReader.GetInt32(7);
				} 
				
			}		
			
			// Problemas con la conexión o la sentencia
			catch(System.Exception msg)
			{	
				System.Windows.Forms.MessageBox.Show(msg.ToString());
				if (myDataReader!= null) myDataReader.Close();
				if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
				Environment.Exit(-1);
			}
			

			if (myDataReader!= null) myDataReader.Close();


			// Encontrado un código de municion
			if (slot.Codigo != -1) return slot;
			
				




			// Ni idea de lo que era
			slot.Clase = claseSlot.NADA;
			slot.Codigo = -1;

			// Y ni idea de que tamaño ocupa el bicho, le damos un slot y listo.
			slot.Tama=1;
			slot.Cantidad = 0;

			return slot;
		}



		// Este método repara el fichero. Básicamente lo que hace es recibir los indices
		// del equipo que no está bien colocado y buscar huecos libres donde colocarlo.
		// Finalmente devuelve una lista de puntos (origen, destino) que indica que cosas
		// ha tenido que mover.
		private ArrayList reparaEquipo(ArrayList listaMalColocados)
		{
			ArrayList ls = new ArrayList();	// Para ir guardando los movimientos.
			if (listaMalColocados.Count>0)
			{
				// Sacamos las cosas del array de una en una y miramos que pasa.
				foreach(int indice in listaMalColocados)
				{
					int posicion=-1;
					for (int i=0;i<mech.Equipo.Length && posicion==-1;++i)
						if (mech.Equipo[i].Clase==claseSlot.NADA) posicion = i;
					


					if (posicion!=-1)
					{
						// Copiamos en su nueva posición
						ls.Add(new System.Drawing.Point(indice,posicion));

						mech.Equipo[posicion]=mech.Equipo[indice];
						// Y liberamos la posición antigua
						mech.Equipo[indice]=new InfoEquipo();
					}
				
				}


			}	// Del if
		
		
			return ls;
		}







		// Función que lee un mech del fichero del DrawingBoard, lo convierte con ayuda
		// de la BD y comprueba que esté bien construido.
		public Mech read(string fichero)
		{	
			int size;
			string d;									
			StreamReader file;
			ArrayList listaEquipoMalColocado = new ArrayList();
		
			mech=new Mech();
			
			// Leemos el archivo
			file= new StreamReader(fichero,System.Text.Encoding.ASCII);
			
			// Leemos la cabecera que nos vale para saber el tipo del archivo
			d=leerString(file,18);
			// The first 18 bytes must spell the format name exactly, so the check is
			// case-sensitive.
			if (d!="Drawing Board Mech") 
			{
				MiException msg = new MiException("El fichero seleccionado no tiene el formato adecuado.");
				throw msg;
			}
			else
			{   
				int version; // Para comprobar la versión del fichero.
				
				leerString(file,7);
				
				version = leerInt(file);
				if (version != 1)
				{
					MiException m = new MiException("Version de \"The Drawing Board\" incorrecta.\n"
						+ " Versiones válidas: 1.x.x");
					throw m;
				}
					

				size=leerInt(file);
				mech.Nombre=leerString(file,size);
				size=leerInt(file);
				mech.Modelo=leerString(file,size);

				size=leerInt(file);
				if (size!=0) leerString(file,size);	// Condición extraña.
	
				leerString(file,2);
				mech.Tons=leerInt(file);
				
				// Comprobamos los Tons
				if (mech.Tons<10 || mech.Tons>100 || mech.Tons%5!=0)
				{
					MiException m = new MiException("Tonelaje del mech no válido.");
					throw m;
				}
				
				

				leerString(file,16);
				
				// Vemos las velocidades
				mech.Andar=leerInt(file);
				mech.Correr=leerInt(file);
				mech.Esprintar=leerInt(file);
				mech.Saltar=leerInt(file);

				// Potencia is tons times walking MP. For example 50 × 4 = 200, which must lie in
				// 10–400.
				mech.Potencia= mech.Tons * mech.Andar;

				// Comprobamos las velocidades
				if (mech.Potencia<10 || mech.Potencia>400)
				{
					MiException m = new MiException("Potencia del mech no válida.");
					throw m;
				}
				

                
				// El resto de los datos los pasamos a variables y los comprobamos.
				mech.BaseTecnologica=leerInt(file);
				mech.NivelTecnologico=leerInt(file);
				mech.TipoMech=leerInt(file);
				mech.TipoMotor=leerInt(file);
				mech.TipoCabina=leerInt(file);
				mech.SistemaControlTiro=leerInt(file);
				mech.TipoBlindaje=leerInt(file);

				// El blindaje y la estructura de tipo 1 ocupan 14 slots.
				if (mech.TipoBlindaje==1) mech.SlotsBlindaje=14;
                
				mech.TipoEstructura=leerInt(file);
				if (mech.TipoEstructura==1) mech.SlotsEstructura=14;
				
				mech.TipoRadiadores=leerInt(file);


				mech.TipoGiroscopio=leerInt(file);
				mech.TipoRetroreactores=leerInt(file);
				
				if (mech.BaseTecnologica!=0)
				{
					MiException m = new MiException("Base tecnológica no válida.");
					throw m;
				}
				if (mech.NivelTecnologico!=1 && mech.NivelTecnologico!=2)
				{
					MiException m = new MiException("Nivel tecnológico no válido.");
					throw m;
				}
				if (mech.TipoMech!=0)
				{
					MiException m = new MiException("Tipo de mech no válido.");
					throw m;
				}
				if (mech.TipoMotor!=0 && mech.TipoMotor!=1)
				{
					MiException m = new MiException("Tipo de motor no válido.");
					throw m;
				}
				if (mech.TipoCabina!=0)
				{
					MiException m = new MiException("Tipo de cabina no válida.");
					throw m;
				}
				if (mech.SistemaControlTiro!=0)
				{
					MiException m = new MiException("Tipo de sistema de control de tiro no válido.");
					throw m;
				}
				if (mech.TipoBlindaje!=0 && mech.TipoBlindaje!=1)
				{
					MiException m = new MiException("Tipo de blindaje no válido.");
					throw m;
				}
				if (mech.TipoEstructura!=0 && mech.TipoEstructura!=1)
				{
					MiException m = new MiException("Tipo de estructura no válida.");
					throw m;
				}
				if (mech.TipoRadiadores!=0 && mech.TipoRadiadores!=1)
				{
					MiException m = new MiException("Tipo de radiadores no válido.");
					throw m;
				}
				if (mech.TipoGiroscopio!=0)
				{
					MiException m = new MiException("Tipo de giroscopio no válido.");
					throw m;
				}
				if (mech.TipoRetroreactores!=0)
				{
					MiException m = new MiException("Tipo de retroreactores no válido.");
					throw m;
				}

			
				leerString(file,4);

				if (leerInt(file)==65535) 
				{
					mech.MiometroTripleFuerza=true;
					mech.SlotsMiometroTripleFuerza=6;
				}

				if (leerInt(file)==65535) 
				{
   					mech.MASC=true;
					// Los slots del MASC dependen del peso del bicho.
					float div = mech.Tons/20f;
					mech.SlotsMASC=(int)Math.Ceiling(div);
				}
				
				if (leerInt(file)==65535) mech.SuperCargador=true;
				if (leerInt(file)==65535) mech.NullSignature=true;


				leerString(file,4);
				mech.RadiadoresInternos=leerInt(file);
				mech.Radiadores=leerInt(file); // Los que se han instalado a parte.

				leerInt(file);
				leerInt(file);
				
				mech.TipoArmaFisica=leerInt(file);
				if (leerInt(file)==65535) mech.AFIzda=true;
				if (leerInt(file)==65535) mech.AFDcha=true;

				leerString(file,4);
				mech.MaxCalorGenerado=leerInt(file);
				leerInt(file);
				mech.CosteTotal=leerLong(file);
				mech.ValorCombate=leerInt(file);

				leerString(file,132);

				// Tenemos que leer los bits para los Artemis, luego usaremos los datos
				// al cargar las armas.
				if (leerInt(file)==1) mech.ArtemisAMCA=true;
				if (leerInt(file)==1) mech.ArtemisAMLA=true;



				leerString(file,28);

				
		
				// Vemos si los actuadores de los brazos están on/off
				// True si el mech tiene brazos.
				if (leerInt(file)==0) mech.ConBrazos=false; // trigger
				leerInt(file);
				if (leerInt(file)==0) mech.HombroIzdo=false;
				if (leerInt(file)==0) mech.BrazoIzdo=false;
				if (leerInt(file)==0) mech.AntebrazoIzdo=false;
				if (leerInt(file)==0) mech.ManoIzda=false;
				if (leerInt(file)==0) mech.HombroDcho=false;
				if (leerInt(file)==0) mech.BrazoDcho=false;
				if (leerInt(file)==0) mech.AntebrazoDcho=false;
				if (leerInt(file)==0) mech.ManoDcha=false;

				

				if (!mech.ConBrazos)
				{
					MiException m = new MiException("El mech debe tener brazos.");
					throw m;
				}
				if (!mech.HombroIzdo || !mech.HombroDcho)
				{
					MiException m = new MiException("El mech debe tener actuadores de hombro.");
					throw m;
				}
				if (!mech.BrazoIzdo || !mech.BrazoDcho)
				{
					MiException m = new MiException("El mech debe tener actuadores de brazo.");
					throw m;
				}

				
					


				// The file stores the last index rather than the count. 65535 means no items, and
				// a stored 4 means 5 items.
				mech.NumEquipo=leerInt(file);
				if (mech.NumEquipo==65535) mech.NumEquipo=0;
				else mech.NumEquipo++;

				if (mech.NumEquipo>mech.Equipo.Length)
				{
					MiException m = new MiException("Número de equipo no válido.");
					throw m;
				}
				


				// Abrimos la conexión a la BD.
				try
				{
					// The connection opens only after every header check, so header errors throw
					// with it still closed.
					conexion.Open();
				}		
			
				catch(System.Exception msg)
				{	
					System.Windows.Forms.MessageBox.Show(msg.ToString());
					if (myDataReader!= null) myDataReader.Close();
					if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
					Environment.Exit(-1);
				}

				

				mech.NumArmas=0;				

				

				// Each entry goes to the index it carries, not to its loop position. An index at
				// or beyond NumEquipo is kept and queued so the repair pass can move it into a
				// free position below.
				for(int i=0;i<mech.NumEquipo;i++)
				{
					int indice = -1;	// El indice será el número que corresponde
					// El propio Equipo, que no tienen por qué estar en orden.
					
					
					InfoEquipo infEquipoaux = convertirDBEquipo(file, out indice);

					// Si no me gusta el equipo que me llega no se le mete en el array, si no, no tendré idea de
					// si es arma, equipo o municion.
					if (infEquipoaux.Clase!=claseSlot.NADA)
					{
						if (indice<0 || indice>=mech.Equipo.Length)
						{
							// The file and connection are closed here before throwing, unlike the
							// other MiException paths in read.
							file.Close();
							if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
							MiException m = new MiException("Índice de equipo no válido.");
							throw m;
						}

						mech.Equipo[indice]=infEquipoaux;
						if (infEquipoaux.Clase==claseSlot.ARMA) mech.NumArmas++;
	
						if (indice>=mech.NumEquipo) 
							listaEquipoMalColocado.Add(indice);
					}
					
				}
	

				// Reparamos el equipo si es necesario
				ArrayList listaAux = reparaEquipo(listaEquipoMalColocado);




				// The eleven armor values are stored by partesMech index, with rear torso
				// locations included.
				mech.Blindaje[0]=leerInt(file);
				mech.Blindaje[1]=leerInt(file);
				mech.Blindaje[2]=leerInt(file);
				mech.Blindaje[3]=leerInt(file);
				mech.Blindaje[4]=leerInt(file);
				mech.Blindaje[5]=leerInt(file);
				mech.Blindaje[6]=leerInt(file);
				mech.Blindaje[7]=leerInt(file);
				mech.Blindaje[8]=leerInt(file);
				mech.Blindaje[9]=leerInt(file);
				mech.Blindaje[10]=leerInt(file);
				

				float PesoEI=0f;
				int puntosEI=0;

				// Para sacar los puntos de la estructura interna y el peso
				orden = new System.Data.OleDb.OleDbCommand("select * from EstructuraInterna where Tonelaje=" + mech.Tons.ToString(), conexion);			
			 
            		
				try
				{			
					myDataReader = orden.ExecuteReader();

			
					if (myDataReader.Read())
					{
						// El peso depende del tipo de estructura.
						if (mech.TipoEstructura==0) 
							PesoEI = (float)Decimal.ToDouble(myDataReader.GetDecimal(1));
						else if (mech.TipoEstructura==1) 
							PesoEI  = (float)Decimal.ToDouble(myDataReader.GetDecimal(2));

						puntosEI = myDataReader.GetInt32(3);


						// Los puntos de cada parte depende del tonelaje.
						mech.EstructuraInterna[(int)partesMech.CAB]=myDataReader.GetInt32(4);		// Cabeza.
						mech.EstructuraInterna[(int)partesMech.TC]=myDataReader.GetInt32(5);		// Cuerpo.
						mech.EstructuraInterna[(int)partesMech.TI]=myDataReader.GetInt32(6);		// TI,TD.
						mech.EstructuraInterna[(int)partesMech.TD]=myDataReader.GetInt32(6);
						mech.EstructuraInterna[(int)partesMech.BI]=myDataReader.GetInt32(7);		// Brazo
						mech.EstructuraInterna[(int)partesMech.BD]=myDataReader.GetInt32(7);
						mech.EstructuraInterna[(int)partesMech.PI]=myDataReader.GetInt32(8);		// Pie.
						mech.EstructuraInterna[(int)partesMech.PD]=myDataReader.GetInt32(8);
					} 
				
				}		
			
				// Problemas con la conexión o la sentencia
				catch(System.Exception msg)
				{	
					System.Windows.Forms.MessageBox.Show(msg.ToString());
					if (myDataReader!= null) myDataReader.Close();
					if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();
					Environment.Exit(-1);
				}
			

				if (myDataReader!= null) myDataReader.Close();

				mech.NumSlots=leerInt(file);

				// Leemos los slots de cada una de las partes del Mech, pasando los
				// movimientos de equipo hechos al reparar.
				leerSlots(0,mech.Slots[0].Length,file,listaAux);
				leerSlots(1,mech.Slots[1].Length,file,listaAux);
				leerSlots(2,mech.Slots[2].Length,file,listaAux);
				leerSlots(3,mech.Slots[3].Length,file,listaAux);
				leerSlots(4,mech.Slots[4].Length,file,listaAux);
				leerSlots(5,mech.Slots[5].Length,file,listaAux);
				leerSlots(6,mech.Slots[6].Length,file,listaAux);
				leerSlots(7,mech.Slots[7].Length,file,listaAux);
				
				

				file.Close();	// CERRAR SIEMPRE EL ARCHIVO


				// Cerramos conexion a la BD.
				if (conexion.State == System.Data.ConnectionState.Open) conexion.Close();

				// Enlazamos cada Artemis con el lanzador al que acompaña en su localización.
				for(int i=0;i<8;i++)
				{					
					// Each Artemis slot is tied to a launcher by position. Counting launchers
					// stops once the count equals ArtemisPos, which leaves k one past that
					// launcher. With ArtemisPos 1 and launchers at slots 2 and 5, the count
					// reaches 1 at k=5, the loop exits with k=6, and slot 5 is used.
					for(int j=0;j<mech.Slots[i].Length;j++)
						if (mech.Slots[i][j].ArtemisTipo=='L')
						{
							int contador=-1;
							int k=0;
							for(;k<mech.Slots[i].Length && contador!=mech.Slots[i][j].ArtemisPos;k++)
								if (mech.Slots[i][k].Codigo>=30 && mech.Slots[i][k].Codigo<=37) contador++;
							mech.Slots[i][j].ArtemisIndiceSlotAfuse = k-1;
							mech.Slots[i][j].ArtemisIndiceEquipoAfuse = mech.Slots[i][k-1].IndiceEquipo;
						}
						else if (mech.Slots[i][j].ArtemisTipo=='C')
						{
							int contador=-1;
							int k=0;
							for(;k<mech.Slots[i].Length && contador!=mech.Slots[i][j].ArtemisPos;k++)
								if (mech.Slots[i][k].Codigo>=38 && mech.Slots[i][k].Codigo<=43) contador++;
							mech.Slots[i][j].ArtemisIndiceSlotAfuse = k-1;
							mech.Slots[i][j].ArtemisIndiceEquipoAfuse = mech.Slots[i][k-1].IndiceEquipo;
						}
				}

				

				// Lo copiamos en otro array del tamaño justo.
				InfoEquipo[] x = new InfoEquipo[mech.NumEquipo];
				// After this, Equipo.Length equals NumEquipo, and the checks below rely on
				// NumEquipo.
				for(int i=0;i<mech.NumEquipo;i++) x[i]=mech.Equipo[i];
				mech.Equipo=x;

				// Igual con los actuadores.
				InfoActuador[] y = new InfoActuador[mech.NumActuadores];
				for(int j=0;j<mech.NumActuadores;j++) y[j]=mech.Actuadores[j];
				mech.Actuadores=y;



	



				// Finalmente comprobamos que el bicho hecho tenga el peso correcto,
				// el blindaje, el coste y el valor de combate.
				comprobarConstruccionMech(puntosEI,PesoEI);

				comprobarCosteMech();
				comprobarValorCombateMech();
				
				return mech;							
			}

			
		}


		// Esta función comprueba peso, blindaje y demás estructuras internas
		// para indicar que el bicho se ha construido de forma incorrecta.
		private void comprobarConstruccionMech(int maxPuntosBlindaje, float pesoEstructuraInterna)
		{
			
			// El blindaje en total.
			int puntosBlindaje=0;
				
			for(int i=0;i<mech.Blindaje.Length;i++)
				puntosBlindaje+=mech.Blindaje[i];
				

			// The cap is the EstructuraInterna table's column 3 for this tonnage.
			if (puntosBlindaje>maxPuntosBlindaje)
			{
				MiException m = new MiException("Error en los puntos de blindaje.");
				throw m;
			}


			// El peso del equipo, actuadores, radiadores extra, blindaje y estructura
			// interna no puede superar el tonelaje del mech.

				

			float peso=0f;


			// El equipo.
			for(int i=0;i<mech.NumEquipo;i++) peso+=mech.Equipo[i].Tons;

			// Y los actuadores instalados.
			for(int i=0;i<mech.NumActuadores;i++) peso+=mech.Actuadores[i].Tons;

			// Sumamos los radiadores extra al peso.
			if (mech.Radiadores>10) 
			{
				// Heat sinks beyond 10 weigh a ton each, so 14 sinks add 4.
				int extraRadiadores = (mech.Radiadores - 10);
				peso+=extraRadiadores;	// Una tonelada por cada uno.
			}

			// El blindaje, según su tipo.
			float pesoblindaje=0f;

			// Armor weighs points/16 (or /18 for type 1), rounded up to the half ton. 170 gives
			// 10.625, which becomes 11; 165 gives 10.3125, which becomes 10.5; 200 stays 12.5.
			if (mech.TipoBlindaje==0)
			{	
				float div = puntosBlindaje/16f;
				int parte_entera = puntosBlindaje/16;
				float decimales = div - parte_entera;
				if (decimales>0 && decimales<0.5) pesoblindaje= parte_entera+0.5f;
				else if (decimales>0.5) pesoblindaje= parte_entera+1;
				else pesoblindaje=div;
			}
			else if (mech.TipoBlindaje==1)
			{
				float div = puntosBlindaje/18f;
				int parte_entera = puntosBlindaje/18;
				float decimales = div - parte_entera;
				if (decimales>0 && decimales<0.5) pesoblindaje= parte_entera+0.5f;
				else if (decimales>0.5) pesoblindaje= parte_entera+1;
				else pesoblindaje=div;
			}
			peso+=pesoblindaje;

			// Y finalmente la estructura interna
			peso+=pesoEstructuraInterna;


			// Comparamos si el tonelaje calculado es mayor que el del mech.
			// Si es así es que el bicho se ha construido fatal.
			if (peso>mech.Tons)
			{
				MiException m = new MiException("El peso del Mech no es correcto.");
				throw m;
			}
			
 


			// Los radiadores que superan uno por cada 25 de potencia tienen que estar
			// montados en los slots. Los dobles ocupan tres slots cada uno.
			float valor = mech.Potencia/25f;
			// The engine holds floor(Potencia/25) sinks, so 200 gives 8. With 12 sinks, 4 must
			// appear in slots, and each double counts as three slots.
			int numRadiadoresNecesario = (int) Math.Floor(valor);

			if (mech.Radiadores-numRadiadoresNecesario>0)
			{
				int totalRadiadoresMontados = 0;
				for(int i=0;i<mech.Slots.Length;i++)
					for(int j=0;j<mech.Slots[i].Length;j++)
						if (mech.Slots[i][j].Nombre == "Radiador" ||
							mech.Slots[i][j].Nombre == "Radiador Doble") totalRadiadoresMontados++;
				

				if (mech.TipoRadiadores==1) totalRadiadoresMontados/=3;	// Dobles ocupan tres slots.

				if ( (mech.Radiadores-numRadiadoresNecesario) != totalRadiadoresMontados)
				{
					MiException m = new MiException("El numero de radiadores instalados no es correcto.");
					throw m;
				}
			}

		


			// Ahora comprobaremos que la cantidad de armadura no es superior a
			// la estructura interna disponible en las distintas zonas del mech.

			for (int i=0;i<mech.EstructuraInterna.Length;i++)
				if ((partesMech)i == partesMech.CAB)
				{
					// The head is capped at 9. Each torso's front and rear together, and every
					// other location, are capped at twice their internal structure.
					if (mech.Blindaje[(int)partesMech.CAB]>9)
					{
						MiException m = new MiException("Blindaje de CAB no válido.");
						throw m;
					}
				}
				else if ((partesMech)i == partesMech.TC)
				{
					// Torso Central y Posterior
					if (mech.Blindaje[(int)partesMech.TC]+mech.Blindaje[(int)partesMech.TCa] >  2* mech.EstructuraInterna[i])
					{
						MiException m = new MiException("Blindaje de TC y TCa no válido.");
						throw m;
					}
				}
				else if ((partesMech)i == partesMech.TI)
				{
					// Torso Izquierdo y Posterior
					if (mech.Blindaje[(int)partesMech.TI]+mech.Blindaje[(int)partesMech.TIa] > 2* mech.EstructuraInterna[i])
					{
						MiException m = new MiException("Blindaje de TI y TIa no válido.");
						throw m;
					}
				}
				else if ((partesMech)i == partesMech.TD)
				{
					// Torso Derecho y Posterior
					if (mech.Blindaje[(int)partesMech.TD]+mech.Blindaje[(int)partesMech.TDa] > 2* mech.EstructuraInterna[i])
					{
						MiException m = new MiException("Blindaje de TD y TDa no válido.");
						throw m;
					}
				}
				else if (mech.Blindaje[i]>2*mech.EstructuraInterna[i])
				{
					MiException m = new MiException("Blindaje de "+((partesMech)i).ToString()+" no válido.");
					throw m;
				}


		}

		private void comprobarCosteMech()
		{
			long coste = 0;
			// El coste de los actuadores
			for (int i=0;i<mech.NumActuadores;i++)
				switch (mech.Actuadores[i].Nombre)
				{
					case "Cabina": 
						coste+=200000;
						break;
					case "Soporte Vital":
						coste+=50000;
						break;
					case "Sensores":
						coste+=mech.Tons*2000;
						break;
					case "Motores":
						// Engine cost is Potencia×Tons×5000/75, or ×20000 for type 1, truncated.
						// 200×50×5000/75 = 666666.67, which becomes 666666.
						if (mech.TipoMotor==0) 
							coste+= (long)Math.Floor((double) (mech.Potencia*mech.Tons*5000/75f));
						else if (mech.TipoMotor==1) 
							coste+= (long)Math.Floor((double) (mech.Potencia*mech.Tons*20000/75f));
						break;
					case "Giroscopio":
						coste+=(int) (mech.Actuadores[i].Tons*300000);
						break;
					case "Brazo":
						coste+=mech.Tons*100;
						break;
					case "Antebrazo":
						coste+=mech.Tons*50;
						break;
					case "Mano":
						coste+=mech.Tons*80;
						break;
					case "Muslo":
						coste+=mech.Tons*150;
						break;
					case "Pierna":
						coste+=mech.Tons*80;
						break;
					case "Pie":
						coste+=mech.Tons*120;
						break;
				}


			// El coste de la estructura interna
			if (!mech.MiometroTripleFuerza) coste+=mech.Tons*2000;
			else coste+=mech.Tons*16000; // 8 veces más.

			if (mech.TipoEstructura==0) coste+=mech.Tons*400;
			else if (mech.TipoEstructura==1) coste+=mech.Tons*1600;



			// El coste del blindaje
			int puntosBlindaje=0;
			for(int i=0;i<mech.Blindaje.Length;i++)
				puntosBlindaje+=mech.Blindaje[i];
				
			// Calculamos el total en Toneladas de blindaje
			float valor = 0f;
			if (mech.TipoBlindaje==0)
			{
				valor = puntosBlindaje/16f;
				int parte_entera = (int)valor;
				float decimales = valor - parte_entera;

				if (decimales>0 && decimales<0.5) 
					valor = parte_entera + 0.5f;
				else if (decimales>0.5) 
					valor = parte_entera+1;
			}
			else if (mech.TipoBlindaje==1)
			{
				valor = puntosBlindaje/18f;
				int parte_entera = (int)valor;
				float decimales = valor - parte_entera;

				if (decimales>0 && decimales<0.5) valor = parte_entera+0.5f;
				else if (decimales>0.5) valor = parte_entera+1;
			}

			if (mech.TipoBlindaje==0) coste+=(long) (valor*10000);
			else if (mech.TipoBlindaje==1) coste+=(long) (valor* 20000);


				

			// El coste de los radiadores
			if (mech.TipoRadiadores==0)
			{
				if (mech.Radiadores>10) 
					coste+=(mech.Radiadores-10)*2000;
			}
			else if (mech.TipoRadiadores==1)
			{
				// Double heat sinks all cost 6000 each. Single ones cost 2000 each only beyond the
				// first 10.
				coste+= mech.Radiadores*6000;
			}

			// El coste de los saltos.
			coste += (mech.Tons*mech.Saltar*mech.Saltar)*200;


			for(int i=0;i<mech.NumEquipo;i++) coste+=mech.Equipo[i].Coste;


			// The whole sum is scaled by 1+Tons/100 and rounded up, so 50 tons means ×1.5.
			float correcionCoste = 1+(mech.Tons/100f);
			coste = (long) Math.Ceiling(coste*correcionCoste);

			// Only a computed cost above the stored one by more than 100 fails. A lower cost
			// passes.
			if (coste>mech.CosteTotal+100)
			{
				MiException m = new MiException("El coste del Mech no es correcto.");
				throw m;
			}
		
		
		}



		private void comprobarValorCombateMech()
		{
			float valorCombate=0f;
			
			int puntosBlindaje=0;
			for(int i=0;i<mech.Blindaje.Length;i++) puntosBlindaje+=mech.Blindaje[i];
				
			int puntosInterna=0;
			for (int i=0;i<mech.EstructuraInterna.Length;i++) puntosInterna+=mech.EstructuraInterna[i];
				
	
			valorCombate+=puntosBlindaje*2;		// Cada punto de blindaje vale 2

				
				
			if (mech.TipoMotor==0)  // El Valor depende del tipo de motor
				valorCombate+=(float) (puntosInterna*1.5);
			else if (mech.TipoMotor==1)
				valorCombate+=(float) (puntosInterna*0.75);
				

			// El Bonus depende del peso del mech.
			valorCombate+=mech.Tons;


			// De los efectos de equipo solo cuenta el sistema anti-misiles
			// y el ECM Guardián.
			for(int i=0;i<mech.NumEquipo;i++) 
			{
				if (mech.Equipo[i].Nombre=="Sistema Anti-misiles" || mech.Equipo[i].Nombre=="M. Sistema anti-misiles" ||
					mech.Equipo[i].Nombre=="ECM Guardián")
					valorCombate+=mech.Equipo[i].BV;
			}

			// Penalidad por munición (salvo la de rifle gauss) y por rifles gauss
			// en localizaciones sin protección, según el tipo de motor.
			if (mech.TipoMotor==0)
			{
				for(int i=0;i<mech.NumEquipo;i++) 
				{
					// && binds tighter than ||. The penalty applies to ammo other than Gauss ammo,
					// or to a Gauss rifle itself.
					if ( (mech.Equipo[i].Clase==claseSlot.MUNICION) && 
						(mech.Equipo[i].Nombre!="M. Rifle Gauss" && mech.Equipo[i].Nombre!="M. Rifle Gauss Ligero")
						|| (mech.Equipo[i].Nombre == "Rifle Gauss" || mech.Equipo[i].Nombre == "Rifle Gauss Ligero"))

						if (mech.Equipo[i].Loc==(int)partesMech.CAB || mech.Equipo[i].Loc==(int)partesMech.TC ||
							mech.Equipo[i].Loc==(int)partesMech.PI || mech.Equipo[i].Loc==(int)partesMech.PD ||
							(mech.Equipo[i].Loc==(int)partesMech.TI && !mech.DACMTI) || 
							(mech.Equipo[i].Loc==(int)partesMech.TD && !mech.DACMTD) ||
							(mech.Equipo[i].Loc==(int)partesMech.BI && !mech.DACMTI) || 
							(mech.Equipo[i].Loc==(int)partesMech.BD && !mech.DACMTD) )
						{	
							valorCombate-=20;
						}
				}
			}
			else if (mech.TipoMotor==1)
			{
                for(int i=0;i<mech.NumEquipo;i++) 
				{
					if ( (mech.Equipo[i].Clase==claseSlot.MUNICION) && 
						(mech.Equipo[i].Nombre!="M. Rifle Gauss" && mech.Equipo[i].Nombre!="M. Rifle Gauss Ligero")
						|| (mech.Equipo[i].Nombre == "Rifle Gauss" || mech.Equipo[i].Nombre == "Rifle Gauss Ligero"))							
							valorCombate-=20;
				}
			}


			// Sumamos por separado el BV de las armas frontales y de las traseras.
			int sumaBVFrontal=0,sumaBVTrasera=0;
			for(int i=0;i<mech.NumEquipo;i++) 
				if (mech.Equipo[i].Clase==claseSlot.ARMA) 
				if (!mech.Equipo[i].MontajeTrasero) sumaBVFrontal+=mech.Equipo[i].BV;
					else sumaBVTrasera+=mech.Equipo[i].BV;
		
		

			
			// Necesitamos el calor generado por las armas del lado de más BV.
			int calorGenerado = 0;
			float valorDisipado=0;
			float valorExceso;

			// Heat counts only weapons in the arc with more BV, where ties go to the front. Ultra
			// weapons count double, and the listed Focal launchers count half using integer
			// division, so 3 gives 1.
			for(int i=0;i<mech.NumEquipo;i++) 
				if (mech.Equipo[i].Clase==claseSlot.ARMA) 
				if ( (sumaBVFrontal>=sumaBVTrasera && !mech.Equipo[i].MontajeTrasero)
					|| (sumaBVFrontal<sumaBVTrasera && mech.Equipo[i].MontajeTrasero))
						{
						if (mech.Equipo[i].Especial=="Ultra") calorGenerado+=mech.Equipo[i].Calor*2;
						else if (mech.Equipo[i].Nombre=="AMCA 2 Focal" || mech.Equipo[i].Nombre=="AMCA 4 Focal" || 
								 mech.Equipo[i].Nombre=="AMCA 6 Focal" || mech.Equipo[i].Nombre=="AMCA 2 Focal OS" || 
								 mech.Equipo[i].Nombre=="AMCA 4 Focal OS" || mech.Equipo[i].Nombre=="AMCA 6 Focal OS") 
								calorGenerado+=mech.Equipo[i].Calor/2;
						else calorGenerado+=mech.Equipo[i].Calor;
						}
			
		




			// El calor del movimiento: saltar o andar
			if (mech.Saltar>0) 
				if (mech.Saltar<=3) calorGenerado+=3;
				else calorGenerado+=mech.Saltar;
				
			else calorGenerado+=2;	// De andar
			


			// La disipación es:
			int disipacion=0;
			if (mech.TipoRadiadores==0)
				disipacion=mech.Radiadores;
			else if (mech.TipoRadiadores==1)
				disipacion=mech.Radiadores*2;	// Los dobles radiadores disipan el doble que los normales.

			
			if (calorGenerado-disipacion>0)
				valorCombate-=5*(calorGenerado-disipacion);



			// El valor mínimo es 1
			if (valorCombate<1) valorCombate=1;

				
			int defensorContraMovimiento = 0;
				
			// Saltarines
			if (mech.Saltar>0)
			{
				if (mech.Saltar>=3 && mech.Saltar<=4) defensorContraMovimiento=1;
				else if (mech.Saltar>=5 && mech.Saltar<=6) 
					defensorContraMovimiento=2;
				else if (mech.Saltar>=7 && mech.Saltar<=9) 
					defensorContraMovimiento=3;
				else if (mech.Saltar>=10) 
					defensorContraMovimiento=4;

				// The defensive modifier is 1 plus the jump band. Saltar 5 gives 3, and Saltar 1–2
				// gives 1.
				defensorContraMovimiento++;	// 1 + ese valor
			}



			// y contra sus iguales al correr
			int atacanteConMovimiento = 0;
			// Attacker movement is truncated. Andar 5 gives 7, which makes modAtacante 3.
			if (mech.MASC) atacanteConMovimiento=2*mech.Andar;
			else if (mech.MiometroTripleFuerza) atacanteConMovimiento=(int)(1.5f*(mech.Andar+1));
			else atacanteConMovimiento=(int)(1.5f*mech.Andar);

					


			int modAtacante = 0;
			if (atacanteConMovimiento>0 )
			{
				if ( atacanteConMovimiento>=3 && atacanteConMovimiento<=4) 
					modAtacante=1;
				else if (atacanteConMovimiento>=5 && atacanteConMovimiento<=6) 
					modAtacante=2;
				else if (atacanteConMovimiento>=7 && atacanteConMovimiento<=9) 
					modAtacante=3;
				else if (atacanteConMovimiento>=10) 
					modAtacante=4;
			}
			
		
			float modificador=1;
			// The larger of the two modifiers wins. A value of 3 multiplies by 1.3.
			if (defensorContraMovimiento>=modAtacante) modificador+=defensorContraMovimiento/10f;
			else  modificador+=modAtacante/10f;
			
			valorCombate*=modificador;


			// calculo de cuanto aporta cada arma.			
			float valorArmas=0; 
			// AMS and ECM are skipped because they were already counted on defense. Weapons in the
			// weaker arc count half, and everything else counts full BV.
			for(int i=0;i<mech.NumEquipo;i++) 
				if (mech.Equipo[i].Nombre=="Sistema Anti-misiles" || mech.Equipo[i].Nombre=="M. Sistema anti-misiles" ||
					mech.Equipo[i].Nombre=="ECM Guardián")
				{
				}
				else if (mech.Equipo[i].Clase==claseSlot.ARMA)
				{
					if ( (sumaBVFrontal>=sumaBVTrasera && !mech.Equipo[i].MontajeTrasero)
						|| (sumaBVFrontal<sumaBVTrasera && mech.Equipo[i].MontajeTrasero)) 
						valorArmas+=mech.Equipo[i].BV;
					else 
						valorArmas+=(mech.Equipo[i].BV/2f);
				}
				else
				{
					valorArmas+=mech.Equipo[i].BV;
				}
			
			float valorArmasReal = valorArmas;
			if (calorGenerado>disipacion)
			{
				// Above dissipation, only the dissipated share counts in full and the rest counts
				// half. With BV 500, heat 30 and dissipation 20, the result is 333.33 + 83.33 =
				// 416.67.
				valorDisipado=(disipacion*valorArmas)/calorGenerado;
				valorExceso = (valorArmas-valorDisipado)/2;
				valorArmasReal = valorDisipado+valorExceso;
			}





			// El factor de movimiento multiplica al ataque.
			float valorMov = mech.Correr+mech.Saltar;
			if (mech.MASC || mech.MiometroTripleFuerza) valorMov++;
			valorMov-=5;
			valorMov/=10;
			valorMov++;

			// y lo redondeamos a dos decimales
			valorMov = (float) Math.Pow(valorMov,1.2);
			int valorAux = Convert.ToInt32(valorMov*100);
			valorMov = valorAux/100f;

			
			// aplicamos el movimiento.
			float ataqueFloat = valorArmasReal*valorMov;
			// Convert.ToInt32 rounds halves to even, so 10.5 becomes 10.
			int ataque = Convert.ToInt32(valorCombate+ataqueFloat);
			
			

			
			// Con una diferencia de 5 no pasa nada...
			if (ataque>mech.ValorCombate+5) 
			{
				MiException m = new MiException("El valor de combate del Mech no es correcto.");
				throw m;
			}
		
		}
	}
}
