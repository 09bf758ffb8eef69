using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

// Para poder guardar el mapa
using System.IO;

namespace BattleTech
{
	/// <summary>
	/// Clase que representa el mapa. Es un array de 2 dimensiones, de Hexagono
	/// </summary>
	[Serializable()]
	public class Mapa
	{
		// El mapa
		public 	Hexagono[,] MapaHex;
		// Ancho y alto (se redundan)
		public int Ancho = 0;
		public int Alto = 0;
		// Direccion del viento
		public int DirViento = 0;

		/// <summary>
		/// Constructor por defecto
		/// </summary>
		/// <param name="ancho">Numero de columnas</param>
		/// <param name="alto">Numero de filas</param>
		public Mapa(int ancho, int alto)
		{
			// Ancho y alto
			Ancho = ancho;
			Alto = alto;
			// Direccion aleatoria del viento
			Random a = new Random((int)DateTime.Now.Ticks);
			// Seeded with the clock ticks, so maps built within the same tick get the same wind.
			// Next(0, 6) gives a value from 0 to 5, one per hex side.
			DirViento = a.Next(0, 6);

			// El mapa es un array de 2 dimensiones alto x ancho
			MapaHex = new Hexagono[alto, ancho];
		}

		#region Para guardar y leer el mapa

		// Guarda el mapa a fichero
		public void toFile(string fichero)
		{
			StreamWriter sw = null;
			try
			{
				// Se elimina si ya existe y se quitan todos los atributos
				if (File.Exists(fichero))
				{
					// ReadOnly is cleared first, because the previous save marks the file
					// read-only and Delete would fail on it.
					File.SetAttributes(fichero, FileAttributes.Normal);
					File.Delete(fichero);
				}

				// El stream para escribir
				sw = new StreamWriter(fichero, false, System.Text.Encoding.ASCII);

				// Primero se guardan las cosas genericas del mapa
				sw.WriteLine("mapaSBT");
				// Alto is written before Ancho.
				sw.WriteLine(Alto);
				sw.WriteLine(Ancho);

				// Ahora va a guardar el mapa. Por cada fila,y cada columna, guarda todos los atributos del hexagono
				for(int i = 0; i < Ancho; i++)
				{
					// Hexes are written column by column, with [j, i] being row j of column i, the
					// same order MAPReader reads.
					for(int j = 0; j < Alto; j++)
					{
						// Campos del hexagono
						sw.WriteLine(MapaHex[j, i].Nivel);
						sw.WriteLine((int)MapaHex[j, i].TerrenoFinal);
						sw.WriteLine((int)MapaHex[j, i].Objeto);
						sw.WriteLine(MapaHex[j, i].FCEdificio);
						// Booleans are written through bool.ToString, as "True" or "False".
						sw.WriteLine(MapaHex[j, i].edificioDerrumbado);
						sw.WriteLine(MapaHex[j, i].ConFuego);
						sw.WriteLine(MapaHex[j, i].ConHumo);
						sw.WriteLine(MapaHex[j, i].NumGarrotes);

						// Un for con los rios y las carreteras
						for(int k = 0; k < MapaHex[j, i].Rio.Length; k++)
							sw.WriteLine(MapaHex[j, i].Rio[k]);
						for(int k = 0; k < MapaHex[j, i].Carretera.Length; k++)
							sw.WriteLine(MapaHex[j, i].Carretera[k]);
					}
				}
				// Cerrar el stream para liberar memoria
				sw.Close();
				// Ya se guarda de sólo lectura
				File.SetAttributes(fichero, File.GetAttributes(fichero) | FileAttributes.ReadOnly);
			}
			// Fallo guardando el mapa
			catch(Exception)
			{
				// El fichero queda cerrado y el error pasa a quien guarda
				if(sw != null) sw.Close();
				// The writer is closed and the original exception is rethrown with its stack. A
				// partly written file may remain, and it is not marked read-only.
				throw;
			}
		}
		
		#endregion

		#region CALCULOS DE INTERES

		#region Calcula la punta superior izquieda de la coordenada Fil - Col
		/// <summary>
		/// i is the row and j the column. Columns are 0.75 x 59 = 44.25 px apart, and odd columns
		/// drop half a hex, 25.5 px. Fractions of exactly .5 round down. So (0, 1) gives (44, 25),
		/// (0, 3) gives (133, 25), and (1, 2) gives (88, 51).
		/// </summary>
		public static Point calculaEsquina(int i, int j)
		{
			// Valores por defecto
			int wHex = 59;
			int hHex = 51;

			// Resultado
			int res_x = 0;
			int res_y = 0;

			// Calculos flotantes
			float x, y;
			if(j % 2 == 0)
			{
				x = (float)((float)(j / 2) * 1.5 * wHex);
				y = i * hHex;
			}
			else
			{
				x = (float)(((j / 2) * 1.5 + .75) * wHex);
				y = (float)((i + .5) * hHex);
			}
			
			// Se redondea
			if(x - (int)x <= .5)
				res_x = (int)x;
			else
				res_x = (int)x + 1;
			if(y - (int)y <= .5)
				res_y = (int)y;
			else
				res_y = (int)y + 1;

			return new Point(res_x, res_y);
		}
		#endregion

		#region Calcula la distancia entre dos hexagonos
		/// <summary>
		/// Counts the steps between two hexes on this layout, where odd columns sit half a row
		/// lower. Same column or same row returns the plain difference. Otherwise it walks from the
		/// left hex one diagonal at a time until the row or the column matches, then adds the
		/// straight remainder. For example, (0, 0) to (1, 1) takes one diagonal to (0, 1) plus one
		/// row, giving 2.
		/// </summary>
		public static int distanciaHexagonos(int filOrig, int colOrig, int filDest, int colDest)
		{
			// Misma columna
			if(colOrig == colDest)
			{
				return Math.Abs(filOrig - filDest);
			}
			// Misma fila
			else if(filOrig == filDest)
			{
				return Math.Abs(colOrig - colDest);
			}
			// Diagonal
			else
			{
				// Organizo las filas y columnas
				int primeraFil;
				int primeraCol;
				int segundaFil;
				int segundaCol;
				if(colOrig < colDest)
				{
					primeraFil = filOrig;
					primeraCol = colOrig;
					segundaFil = filDest;
					segundaCol = colDest;
				}
				else
				{
					primeraFil = filDest;
					primeraCol = colDest;
					segundaFil = filOrig;
					segundaCol = colOrig;
				}

				// Numero de diagonales
				int numDiag = 0;
				// Cuando la primera fila es menor que la segunda - El heaagono de la segunda columna esta por debajo
				if(primeraFil < segundaFil)
				{
					while((primeraFil != segundaFil) && (primeraCol != segundaCol))
					{
						numDiag++;
						// Moving down-right, an odd column steps a row and a column while an even
						// one steps only a column, since the odd column's same-index hex already
						// sits lower.
						if(primeraCol % 2 != 0)
						{
							primeraFil++;
							primeraCol++;
						}
						else
						{
							primeraCol++;
						}
					}
				}
				// Si no, el de la segunda columna esta por encima
				else
				{
					while((primeraFil != segundaFil) && (primeraCol != segundaCol))
					{
						numDiag++;
						// Moving up-right, it is the even column that also steps a row.
						if(primeraCol % 2 == 0)
						{
							primeraFil--;
							primeraCol++;
						}
						else
						{
							primeraCol++;
						}
					}
				}
				// Al final, devolvemos las diagonales calculadas + las que falta por recorrer
				if((primeraFil == segundaFil) && (primeraCol == segundaCol))
				{
					return numDiag;
				}
				else if(primeraFil == segundaFil)
				{
					return (Math.Abs(primeraCol - segundaCol) + numDiag);
				}
				else
				{
					return (Math.Abs(primeraFil - segundaFil) + numDiag);
				}
			}
		}
		#endregion

		#region Calcula la coordenada x/y de la ecuacion de la recta
		// x = (x2 - x1) / (y2 - y1)  *  (y - y1)  +  x1
		private int ecuacionRectaCoordenadaX(int y, Point pOrig, Point pDest)
		{
			// Halves round toward negative infinity, so 12.5 gives 12 and 12.6 gives 13.
			double dx = ((float)(pDest.X - pOrig.X) / (float)(pDest.Y - pOrig.Y)) * (y - pOrig.Y) + pOrig.X;
			int x = 0;

			if(dx <= Math.Floor(dx) + .5)
				x = (int)Math.Floor(dx);
			else
				x = (int)Math.Ceiling(dx);

			return x;
		}

		// y = (y2 - y1) / (x2 - x1)  *  (x - x1)  +  y1
		private int ecuacionRectaCoordenadaY(int x, Point pOrig, Point pDest)
		{
			double dy = ((float)(pDest.Y - pOrig.Y) / (float)(pDest.X - pOrig.X)) * (x - pOrig.X) + pOrig.Y;
			int y = 0;

			if(dy <= Math.Floor(dy) + .5)
				y = (int)Math.Floor(dy);
			else
				y = (int)Math.Ceiling(dy);

			return y;
		}
		#endregion

		#region Calcula los hexagonos de la línea de visión
		/// <summary>
		/// Lo primero que hace es asignar los valores a x1,y1 (origen) y x2,y2 (destino).
		/// A continuación, y para poder realizar un algoritmo más sencillo posteriormente,
		/// comprueba si la x1-x2 - Linea recta vertical
		/// O si la y1-y2 - Linea recta horizontal
		/// Si no es ninguna de estas dos, comprueba si la línea es más horizontal o vertical
		/// y avanza a lo largo de su coordenada "dominante", y deduciendo la otra coordenada
		/// iguala los puntos al hexagono que está más cerca
		/// </summary>
		/// <param name="filOrig">Fila de origen</param>
		/// <param name="colOrig">Columna de origen</param>
		/// <param name="nivelOrig">Nivel de origen</param>
		/// <param name="filDest">Fila de destino</param>
		/// <param name="colDest">Columna de destino</param>
		/// <param name="nivelDest">Nivel de destino</param>
		/// <returns>ArrayList con los hexagonos a tener en cuenta</returns>
		public ArrayList HexagonosLdV(int filOrig, int colOrig, int nivelOrig, int filDest, int colDest, int nivelDest)
		{
			ArrayList hexagonos = new ArrayList();

			int primeraFil = 0;
			int primeraCol = 0;
			int primeraH = 0;
			int segundaFil = 0;
			int segundaCol = 0;
			int segundaH = 0;
			int dist = 0;
			bool invert = false;

			dist = distanciaHexagonos(filOrig, colOrig, filDest, colDest);
			// Hexagonos contiguos o mismo hexagono
			if(dist <= 1)
			{
				return hexagonos;
			}
			// Todos los demas
			else
			{
				// Asigno los hexagonos y averiguo que hexagono esta mas alto
				if(filOrig < filDest)
				{
					primeraFil = filOrig;
					primeraCol = colOrig;
					primeraH = nivelOrig;
					segundaFil = filDest;
					segundaCol = colDest;
					segundaH = nivelDest;
				}
				else if(filOrig > filDest)
				{
					primeraFil = filDest;
					primeraCol = colDest;
					primeraH = nivelDest;
					segundaFil = filOrig;
					segundaCol = colOrig;
					segundaH = nivelOrig;
					invert = true;
				}
				else if(colOrig < colDest)
				{
					primeraFil = filOrig;
					primeraCol = colOrig;
					primeraH = nivelOrig;
					segundaFil = filDest;
					segundaCol = colDest;
					segundaH = nivelDest;
				}
				else if(colOrig > colDest)
				{
					primeraFil = filDest;
					primeraCol = colDest;
					primeraH = nivelDest;
					segundaFil = filOrig;
					segundaCol = colOrig;
					segundaH = nivelOrig;
					invert = true;
				}
				else
					Environment.Exit(-1);

				// Calculos sobre el numero de hexagonos entre los dos hexagonos origen y destino
				int numHex = dist / 2;
				int d = numHex + numHex / 2;
				int c = numHex + (numHex + 1) / 2;

				// Si la columna de origen es mayor que la la columna de destino, van en direccion decreciente
				// Inclina la linea a la izquierda
				if(primeraCol > segundaCol)
					numHex = -numHex;

				// Caso columna1=columna2
				if(primeraCol == segundaCol)
				{
					// Si las filas estan ordenadas de manera creciente
					if(primeraFil < segundaFil)
					{
						for(int i = 1; i < dist; i++)
							hexagonos.Add(new Point(primeraFil + i, primeraCol));
					}
					else
					{
						for(int i = 1; i < dist; i++)
							hexagonos.Add(new Point(primeraFil - i, primeraCol));
					}

					if(invert)
						hexagonos.Reverse();
					return hexagonos;
				}

				// Caso filaSuperior==filaInferior, depende de las paridades de las columnas
				// Los agrego a lo largo del segmento columna
				// Si las paridades de las columnas son iguales
				// Mismo empieza y acaba dentro de los bordes de la fila
				if((primeraFil == segundaFil) && (((primeraCol % 2 == 0) && (segundaCol % 2 == 0))
					|| ((primeraCol % 2 != 0) && (segundaCol % 2 != 0))))
				{
					// On row 0 with an even start, or on the last row with an odd start, the
					// second hex of each pair would be off the map, so only the row's own hexes
					// are taken.
					if(primeraFil == 0 && (primeraCol % 2 == 0))
					{
						for(int i = 1; i < dist; i++)
							hexagonos.Add(new Point(primeraFil, primeraCol + i));
					}
					else if(primeraFil == Alto - 1 && (primeraCol % 2 != 0))
					{
						for(int i = 1; i < dist; i++)
							hexagonos.Add(new Point(primeraFil, primeraCol + i));
					}
					else if((primeraCol % 2 == 0))
					{
						for(int i = 1; i < dist; i++)
						{
							if((i % 2 == 0))
							{
								hexagonos.Add(new Point(primeraFil, primeraCol + i));
							}
							else
							{
								// The two flags let eligePeorHexagono compare the first pair
								// against the origin level only and the last pair against the
								// destination level only.
								Point p = eligePeorHexagono(primeraFil, primeraCol + i, primeraFil - 1, primeraCol + i, primeraH, segundaH, i == 1, i == (dist - 1));
								hexagonos.Add(p);
							}
						}
					}
					else
					{
						for(int i = 1; i < dist; i++)
						{
							if((i % 2 == 0))
							{
								hexagonos.Add(new Point(primeraFil, primeraCol + i));
							}
							else
							{
								Point p = eligePeorHexagono(primeraFil, primeraCol + i, primeraFil + 1, primeraCol + i, primeraH, segundaH, i == 1, i == (dist - 1));
								hexagonos.Add(p);
							}
						}
					}

					// Si hay intercambio - Quiere decir que el hex. destino esta antes que el origen
					if(invert)
						hexagonos.Reverse();
					return hexagonos;
				}

				if((primeraCol % 2 == 0) && (primeraFil + d == segundaFil) && (primeraCol + numHex == segundaCol))
				{
					int auxFil = 0;
					int auxCol = 0;

					for(int i = 1; i < dist; i++)
					{
						if(i % 2 == 0)
						{
							// Row offset at even step i from an even column: i = 2 gives 1, i = 4
							// gives 3, i = 6 gives 4.
							auxFil = i / 2 + (i / 2) / 2;
							hexagonos.Add(new Point(primeraFil + auxFil, primeraCol + auxCol));
						}
						else
						{
							int filH2 = primeraFil + auxFil + (primeraCol + auxCol) % 2;
							int colH2 = primeraCol + auxCol + 1;
							if(primeraCol > segundaCol)
							{
								filH2 = primeraFil + auxFil + (primeraCol + auxCol) % 2;
								colH2 = primeraCol + auxCol - 1;
							}
							Point p = eligePeorHexagono(primeraFil + auxFil + 1,
								primeraCol + auxCol, filH2, colH2,
								primeraH, segundaH, i == 1, i == dist - 1);
							hexagonos.Add(p);

							// The column advances only after an odd step, so each even step reuses
							// the column of the pair before it.
							if(primeraCol < segundaCol)
								auxCol++;
							else
								auxCol--;
						}
					}

					// Si hay intercambio - Quiere decir que el hex. destino esta antes que el origen
					if(invert)
						hexagonos.Reverse();
					return hexagonos;
				}
				else if((primeraCol % 2 != 0) && (primeraFil + c == segundaFil) && (primeraCol + numHex == segundaCol))
				{
					int auxFil = 0;
					int auxCol = 0;

					for(int i = 1; i < dist; i++)
					{
						if(i % 2 == 0)
						{
							// Row offset at even step i from an odd column: i = 2 gives 2, i = 4
							// gives 3, i = 6 gives 5.
							auxFil = i / 2 + (i / 2 + 1) / 2;
							hexagonos.Add(new Point(primeraFil + auxFil, primeraCol + auxCol));
						}
						else
						{
							int filH2 = primeraFil + auxFil + (primeraCol + auxCol) % 2;
							int colH2 = primeraCol + auxCol + 1;
							if(primeraCol > segundaCol)
							{
								filH2 = primeraFil + auxFil + (primeraCol + auxCol) % 2;
								colH2 = primeraCol + auxCol - 1;
							}
							Point p = eligePeorHexagono(primeraFil + auxFil + 1,
								primeraCol + auxCol, filH2, colH2,
								primeraH, segundaH, i == 1, i == dist - 1);
							hexagonos.Add(p);

							if(primeraCol < segundaCol)
								auxCol++;
							else
								auxCol--;
						}
					}

					// Si hay intercambio - Quiere decir que el hex. destino esta antes que el origen
					if(invert)
						hexagonos.Reverse();
					return hexagonos;
				}
				else
				{
					int temp_i;
					int temp_j;

					// Para evitar casuisticas raras
					if((primeraFil == segundaFil) && (primeraCol % 2 != 0) && (segundaCol % 2 == 0))
					{
						// Hago un intercambio
						temp_i = primeraFil;
						temp_j = primeraCol;
						primeraFil = segundaFil;
						primeraCol = segundaCol;
						segundaFil = temp_i;
						segundaCol = temp_j;
					}

					// Algoritmo de la recta para el resto de casos - Punto medio de cada hexagono
					Point pOrig = MapaHex[primeraFil, primeraCol].Centro;
					Point pDest = MapaHex[segundaFil, segundaCol].Centro;

					int xAux = primeraFil;
					int yAux = primeraCol;
					// Como en la anterior, tengo que sacar los adyacentes, metiendo el primero en la lista
					Point[] listaAux = listaCandidatos(primeraCol, segundaCol, xAux, yAux);
					// Primero chequeo si ya estan conectados
					for(int i = 0; i < listaAux.Length; i++)
					{
						if(listaAux[i].X == segundaFil && listaAux[i].Y == segundaCol)
						{
							if(invert)
								hexagonos.Reverse();
							return hexagonos;
						}
					}

					// Empiezo en la primera coordenada
					for(int y = pOrig.Y; y <= pDest.Y; y++)
					{
						
						int x = ecuacionRectaCoordenadaX(y, pOrig, pDest);

						// Recorro todos los vecinos, buscando si el punto pertenece a ese hexagono
						bool encontrado = false;
						for(int i = 0; (i < listaAux.Length) && !encontrado; i++)
						{
							// Esquina superior - Coger del array
							Point esqSup = new Point(MapaHex[listaAux[i].X, listaAux[i].Y].Esquina.X, MapaHex[listaAux[i].X, listaAux[i].Y].Esquina.Y);

							// A line pixel belongs to a candidate hex only when it lies inside the
							// mask bounds measured from that hex's corner and the mask pixel there
							// is black. The mask is therefore read relative to the top-left corner
							// from calculaEsquina.
							if((x - esqSup.X >= 0) && (x - esqSup.X < bmHex.Width - 1) && (y - esqSup.Y >= 0) && (y - esqSup.Y < bmHex.Height - 1))
							{
								if(bmHex.GetPixel(x - esqSup.X, y - esqSup.Y).ToArgb() == Color.Black.ToArgb())
								{
									encontrado = true;

									// Compruebo si existe el hexagono en la linea de visión
									bool existe = false;
									Point p = new Point(listaAux[i].X, listaAux[i].Y);

									// En caso de no existir lo añado, y sigo el algoritmo
									IEnumerator h = hexagonos.GetEnumerator();
									while((h.MoveNext()) && !existe)
									{
										// Hexagono del array actual
										Point auxP = (Point)h.Current;
										if(auxP == p)
											existe = true;
									}
									if(!existe)
									{
										xAux = listaAux[i].X;
										yAux = listaAux[i].Y;
										hexagonos.Add(p);

										// Actualizo la lista
										listaAux = listaCandidatos(primeraCol, segundaCol, xAux, yAux);

										// Primero chequeo si estan conectados
										for(int j = 0; j < listaAux.Length; j++)
										{
											if(listaAux[j].X == segundaFil && listaAux[j].Y == segundaCol)
											{
												if(invert)
													hexagonos.Reverse();
												return hexagonos;
											}
										}
									}
								}
							}
						}
					}
				}

				// Si hay intercambio - Quiere decir que el hex. destino esta antes que el origen
				if(invert)
					hexagonos.Reverse();
				return hexagonos;
			}
		}

		#region Funciones auxiliares para los hexagonos adyacentes (primero) y el peor hexagono (segundo)
		// El peor hexagono
		private Point eligePeorHexagono(int filh1, int colh1, int filh2, int colh2, int nivelOrig, int nivelDest, bool primerHexLista, bool ultimoHexLista)
		{
			// Every branch below assigns a value, so this initial value is never returned.
			Point retorno = new Point(0, 0);

			Hexagono h1 = MapaHex[filh1, colh1];
			Hexagono h2 = MapaHex[filh2, colh2];

			// 1º Comparar niveles - Aquel que sea mas alto tiene prioridad
			if(h1.Nivel >= h2.Nivel + 2)
				retorno = new Point(filh1, colh1);
			else if(h2.Nivel >= h1.Nivel + 2)
				retorno = new Point(filh2, colh2);
			
			// 2º Si el nivel es igual - el que tenga un arbol (Denso sobre nivel) es blanco
			else if(h1.Nivel == h2.Nivel)
			{
				if(h1.Objeto == tipoObjeto.BosqueDenso)
				{
					retorno = new Point(filh1, colh1);
				}
				else if(h2.Objeto == tipoObjeto.BosqueDenso)
				{
					retorno = new Point(filh2, colh2);
				}
				else if(h1.Objeto == tipoObjeto.BosqueLigero)
				{
					retorno = new Point(filh1, colh1);
				}
				else if(h2.Objeto == tipoObjeto.BosqueLigero)
				{
					retorno = new Point(filh2, colh2);
				}
				else
				{
					retorno = new Point(filh1, colh1);
				}
			}
			// 3º Si la diferencia es de un hexagono - posteriomente....
			else if(h1.Nivel == h2.Nivel + 1)
			{
				// Si sobre el hex nivel mas alto hay un arbol, devolvemos el otro hexagono
				if(h2.Objeto != tipoObjeto.BosqueDenso && h2.Objeto != tipoObjeto.BosqueLigero)
					retorno = new Point(filh1, colh1);
				// Si en el hex nivel mas alto hay un arbol (sumandole 2), devolvemos aquel que tiene el arbol
				// No se puede dar que los dos esten con arboles...
				else
				{
					bool h1nOrigMayor = false;
					bool h2nOrigMayor = false;

					bool h1ArbolOrig = false;
					bool h2ArbolOrig = false;

					if(primerHexLista)
					{
						if(h1.Nivel > nivelOrig)
							h1nOrigMayor = true;
						if(h2.Nivel > nivelOrig)
							h2nOrigMayor = true;
						if((h1.Nivel + 2) > nivelOrig)
							if((h1.Objeto == tipoObjeto.BosqueDenso || h1.Objeto == tipoObjeto.BosqueLigero))
								h1ArbolOrig = true;
						if((h2.Nivel + 2) > nivelOrig)
							h2ArbolOrig = true;
					}
					else if(ultimoHexLista)
					{
						if(h1.Nivel > nivelDest)
							h1nOrigMayor = true;
						if(h2.Nivel > nivelDest)
							h2nOrigMayor = true;
						if((h1.Nivel + 2) > nivelDest)
							if((h1.Objeto == tipoObjeto.BosqueDenso || h1.Objeto == tipoObjeto.BosqueLigero))
								h1ArbolOrig = true;
						if((h2.Nivel + 2) > nivelDest)
							h2ArbolOrig = true;
					}
					else
					{
						if(h1.Nivel > nivelOrig && h1.Nivel > nivelDest)
							h1nOrigMayor = true;
						if(h2.Nivel > nivelOrig && h2.Nivel > nivelDest)
							h2nOrigMayor = true;
						if((h1.Nivel + 2) > nivelOrig && (h1.Nivel + 2) > nivelDest)
							if((h1.Objeto == tipoObjeto.BosqueDenso || h1.Objeto == tipoObjeto.BosqueLigero))
								h1ArbolOrig = true;
						if((h2.Nivel + 2) > nivelOrig && (h2.Nivel + 2) > nivelDest)
							h2ArbolOrig = true;
					}

					if(h1nOrigMayor)
						retorno = new Point(filh1, colh1);
					else if(h2nOrigMayor)
						retorno = new Point(filh2, colh2);
					else if(h1ArbolOrig && h2ArbolOrig != false)
					{
						if(h1.Objeto == tipoObjeto.BosqueDenso)
							retorno = new Point(filh1, colh1);
						else if(h2.Objeto == tipoObjeto.BosqueDenso)
							retorno = new Point(filh2, colh2);
						else
							retorno = new Point(filh1, colh1);
					}
					else if(h1ArbolOrig)
						retorno = new Point(filh1, colh1);
					else if(h2ArbolOrig)
						retorno = new Point(filh2, colh2);
					else
						retorno = new Point(filh1, colh1);
				}
			}
			// 3º Si la diferencia es de un nivel
			else
			{
				// Otro chequeo adicional - Si en el hex nivel mas alto no hay un arbol, devolvemos el otro hexagono
				if(h1.Objeto != tipoObjeto.BosqueDenso && h1.Objeto != tipoObjeto.BosqueLigero)
					retorno = new Point(filh2, colh2);
				// Si en el hex nivel mas alto hay un arbol (sumandole 2), devolvemos aquel que tiene el arbol
				// No se puede dar que los dos esten con arboles...
				else
				{
					bool h1nOrigMayor = false;
					bool h2nOrigMayor = false;

					bool h1ArbolOrig = false;
					bool h2ArbolOrig = false;

					if(primerHexLista)
					{
						if(h1.Nivel > nivelOrig)
							h1nOrigMayor = true;
						if(h2.Nivel > nivelOrig)
							h2nOrigMayor = true;
						if((h1.Nivel + 2) > nivelOrig)
							if((h1.Objeto == tipoObjeto.BosqueDenso || h1.Objeto == tipoObjeto.BosqueLigero))
								h1ArbolOrig = true;
						if((h2.Nivel + 2) > nivelOrig)
							h2ArbolOrig = true;
					}
					else if(ultimoHexLista)
					{
						if(h1.Nivel > nivelDest)
							h1nOrigMayor = true;
						if(h2.Nivel > nivelDest)
							h2nOrigMayor = true;
						if((h1.Nivel + 2) > nivelDest)
							if((h1.Objeto == tipoObjeto.BosqueDenso || h1.Objeto == tipoObjeto.BosqueLigero))
								h1ArbolOrig = true;
						if((h2.Nivel + 2) > nivelDest)
							h2ArbolOrig = true;
					}
					else
					{
						if(h1.Nivel > nivelOrig && h1.Nivel > nivelDest)
							h1nOrigMayor = true;
						if(h2.Nivel > nivelOrig && h2.Nivel > nivelDest)
							h2nOrigMayor = true;
						if((h1.Nivel + 2) > nivelOrig && (h1.Nivel + 2) > nivelDest)
							if((h1.Objeto == tipoObjeto.BosqueDenso || h1.Objeto == tipoObjeto.BosqueLigero))
								h1ArbolOrig = true;
						if((h2.Nivel + 2) > nivelOrig && (h2.Nivel + 2) > nivelDest)
							h2ArbolOrig = true;
					}

					if(h2nOrigMayor)
						retorno = new Point(filh2, colh2);
					else if(h1nOrigMayor)
						retorno = new Point(filh1, colh1);
					else if(h1ArbolOrig && h2ArbolOrig != false)
					{
						if(h2.Objeto == tipoObjeto.BosqueDenso)
							retorno = new Point(filh2, colh2);
						else if(h1.Objeto == tipoObjeto.BosqueDenso)
							retorno = new Point(filh1, colh1);
						else
							retorno = new Point(filh2, colh2);
					}
					else if(h2ArbolOrig)
						retorno = new Point(filh2, colh2);
					else if(h1ArbolOrig)
						retorno = new Point(filh1, colh1);
					else
						retorno = new Point(filh2, colh2);
				}
			}
			return retorno;
		}

		/// <summary>
		/// Lista de candidatos con los hexagonos vecinos
		/// </summary>
		/// <param name="colOrigAux">Columna de origen</param>
		/// <param name="colDestAux">Columna de destino</param>
		/// <param name="filActual">Fila Hex.</param>
		/// <param name="colActual">Columna Hex.</param>
		/// <returns>Hexagonos vecinos candidatos</returns>
		private Point[] listaCandidatos(int colOrigAux, int colDestAux, int filActual, int colActual)
		{
			Point[] listaAux = new Point[4];

			// El primer elemento
			if(filActual == 0 && colActual % 2 == 0)
			{
				listaAux = new Point[2];

				// Point is a struct, but array elements are variables, so setting X and Y here
				// changes the stored element.
				listaAux[0].X = filActual + 1;
				listaAux[0].Y = colActual;

				// Si tengo que avanzar hacia la derecha - Si no hacia la izquierda
				if(colOrigAux < colDestAux)
				{
					listaAux[1].X = filActual;
					listaAux[1].Y = colActual + 1;
				}
				else
				{
					listaAux[1].X = filActual;
					listaAux[1].Y = colActual - 1;
				}
			}
			// El ultimo elemento
			else if(filActual == Alto - 1)
			{
				// Si la columna es par
				if(colActual % 2 == 0)
				{
					listaAux = new Point[2];

					// Deoendiendo de hacia donde voy...
					if(colOrigAux < colDestAux)
					{
						listaAux[0].X = filActual;
						listaAux[0].Y = colActual + 1;

						listaAux[1].X = filActual - 1;
						listaAux[1].Y = colActual + 1;
					}
					else
					{
						listaAux[0].X = filActual;
						listaAux[0].Y = colActual - 1;

						listaAux[1].X = filActual - 1;
						listaAux[1].Y = colActual - 1;
					}
				}
				else
				{
					listaAux = new Point[1];

					if(colOrigAux < colDestAux)
					{
						listaAux[0].X = filActual;
						listaAux[0].Y = colActual + 1;
					}
					else
					{
						listaAux[0].X = filActual;
						listaAux[0].Y = colActual - 1;
					}
				}
			}
			// El primer elemento de la ultima fila
			else if(colActual == 0)
			{
				listaAux = new Point[2];

				listaAux[0].X = filActual + 1;
				listaAux[0].Y = colActual;

				listaAux[1].X = filActual;
				listaAux[1].Y = colActual + 1;
			}
			// El ultimo elemento de la ultima columna
			else if(colActual == Ancho - 1)
			{
				listaAux = new Point[2];

				listaAux[0].X = filActual + 1;
				listaAux[0].Y = colActual;

				// En funcion de la columna - Par o Impar
				if(colActual % 2 == 0)
				{
					listaAux[1].X = filActual;
					listaAux[1].Y = colActual - 1;
				}
				else
				{
					listaAux[1].X = filActual + 1;
					listaAux[1].Y = colActual - 1;
				}
			}
			else
			{
				// El que si o si hay
				listaAux[1].X = filActual + 1;
				listaAux[1].Y = colActual;

				// Segundo y tercer elemento
				// Dependiendo de la direccion
				if(colOrigAux < colDestAux)
				{
					// Caso col par
					if(colActual % 2 == 0)
					{
						listaAux[0].X = filActual;
						listaAux[0].Y = colActual - 1;

						listaAux[2].X = filActual;
						listaAux[2].Y = colActual + 1;

						listaAux[3].X = filActual - 1;
						listaAux[3].Y = colActual + 1;
					}
					// Caso col impar
					else
					{
						listaAux[0].X = filActual + 1;
						listaAux[0].Y = colActual - 1;

						listaAux[2].X = filActual + 1;
						listaAux[2].Y = colActual + 1;

						listaAux[3].X = filActual;
						listaAux[3].Y = colActual + 1;
					}
				}
				// Caso col1 > col2
				else
				{
					// Caso col par
					if(colActual % 2 == 0)
					{
						listaAux[0].X = filActual;
						listaAux[0].Y = colActual + 1;

						listaAux[2].X = filActual;
						listaAux[2].Y = colActual - 1;

						listaAux[3].X = filActual - 1;
						listaAux[3].Y = colActual - 1;
					}
					// Caso col impar
					else
					{
						listaAux[0].X = filActual + 1;
						listaAux[0].Y = colActual + 1;

						listaAux[2].X = filActual + 1;
						listaAux[2].Y = colActual - 1;

						listaAux[3].X = filActual;
						listaAux[3].Y = colActual - 1;
					}
				}
			}

			return listaAux;
		}
		#endregion

		/// <summary>
		/// Dada una posición de ataque y una posición de destino, calcula si hay LdV (Boolean por la derecha)
		/// y calcula si hay cobertura
		/// </summary>
		/// <returns>Linea de Visión, Cobertura</returns>
		public bool[] LdVyCobertura(int filM1, int colM1, int nivelM1, int filM2, int colM2, int nivelM2)
		{
			bool[] retorno = new bool[2];//Linea de Visión, Cobertura
			int distancia = distanciaHexagonos(filM1, colM1, filM2, colM2);

			if((nivelM1 < 0) || (nivelM2 < 0))
			{
				retorno[0] = false;
				retorno[1] = false;
				return retorno;
			}
			else if((distancia <= 1))
			{
				retorno[0] = true;
				retorno[1] = false;
				return retorno;
			}
			else
			{
				ArrayList alAux = HexagonosLdV(filM1, colM1, nivelM1, filM2, colM2, nivelM2);
				IEnumerator ebAux = alAux.GetEnumerator();
				int y = 0;
				float numCobertura = 0;
				while(ebAux.MoveNext())
				{
					// si el modelo es superior al nivel del terreno o hay un arbol taparia la LdV
					// Uso los valores del punto (hexagono) en el array
					Point pAux = (Point)ebAux.Current;
					Hexagono actual = MapaHex[pAux.X, pAux.Y];

					// Por defecto el nivel del objeto es el del hexagono
					int nivelObjeto = actual.Nivel;
					// Si hay un arbol o humo se le suman dos niveles
					if(actual.Objeto == tipoObjeto.BosqueLigero || actual.Objeto == tipoObjeto.BosqueDenso || actual.ConHumo)
						nivelObjeto += 2;

					// Si hay un hexagono entremedio, el mech no puede tener mayor altura que el que pilla justo en medio
					// Si el nivel es distinto a cero o es mayor a la del PUNTO de ataque, debe ser distinto a cero (que tengo un arbol)
					if(distancia == 2)
					{
						// With a single hex between the two, that hex blocks if it is higher than
						// either end.
						if((actual.Nivel > nivelM1) || (actual.Nivel > nivelM2))
						{
							retorno[0] = false;
							retorno[1] = false;
							return retorno;
						}

						// The else binds to the inner if. Light woods add 0.5 and dense woods or
						// smoke add 1, but only when the raised level clears an end.
						if((nivelObjeto > nivelM1) || (nivelObjeto > nivelM2))
							if(actual.Objeto == tipoObjeto.BosqueLigero)
								numCobertura += 0.5f;
							else if(actual.Objeto == tipoObjeto.BosqueDenso || actual.ConHumo)
								numCobertura++;
					}
					// Si la diferencia es mayor, calculo si el hexagono actual tapa la visión de la diana
					else
					{
						// Si es el primer hexagono - Si el atacante esta por debajo de alguno de los intermedios, imposible
						// Chequeo también si tiene un arbol
						// Si el nivel es superior al del atacante, o es 0 el arbol, no se tendria LdV
						// Primer hexagono
						if(y == 0)
						{
							if(actual.Nivel > nivelM1)
							{
								retorno[0] = false;
								retorno[1] = false;
								return retorno;
							}

							if((nivelObjeto > nivelM1))
								if(actual.Objeto == tipoObjeto.BosqueLigero)
									numCobertura += 0.5f;
								else if(actual.Objeto == tipoObjeto.BosqueDenso || actual.ConHumo)
									numCobertura++;
						}
						else if(y == alAux.Count - 1)
						{
							// The last hex is judged against nivelM2 alone, mirroring the first
							// hex against nivelM1.
							if(actual.Nivel > nivelM2)
							{
								retorno[0] = false;
								retorno[1] = false;
								return retorno;
							}

							if((nivelObjeto > nivelM2))
								if(actual.Objeto == tipoObjeto.BosqueLigero)
									numCobertura += 0.5f;
								else if(actual.Objeto == tipoObjeto.BosqueDenso || actual.ConHumo)
									numCobertura++;
						}
							// El resto...
						else
						{
							// An intermediate hex blocks only when it rises above both ends.
							if((actual.Nivel > nivelM1) && (actual.Nivel > nivelM2))
							{
								retorno[0] = false;
								retorno[1] = false;
								return retorno;
							}

							if((nivelObjeto > nivelM1) && (nivelObjeto > nivelM2))
							{
								if(actual.Objeto == tipoObjeto.BosqueLigero)
									numCobertura += 0.5f;
								else if(actual.Objeto == tipoObjeto.BosqueDenso || actual.ConHumo)
									numCobertura++;
							}
						}
					}

					// Cover accumulates along the line, and at 1.5 the line is blocked. Three
					// light woods, or one dense and one light, reach that total.
					if(numCobertura >= 1.5)
					{
						retorno[0] = false;
						retorno[1] = false;
						return retorno;
					}

					y++;
				}// Fin del while

				retorno[0] = true;

				// Si los dos estan a nivel de agua, no hay cobertura
				/*Si la posición de inicio es la orilla de un lago ("agua somera") y el objetivo está también al nivel del lago, 
				 * el LdV está bloqueado a 2 hexágonos (y no se puede disparar a targets que estén dentro de los 2 hexágonos) y 
				 * tampoco se puede mover a través de los 2 hexágonos.*/
				Hexagono hOrig = MapaHex[filM1, colM1];
				// The hex at (filM1, colM1) gives cover when it is level -1 water without a road
				// or river, or when it holds a river. This check returns before the row test
				// below.
				if((hOrig.ConCarretera == false && hOrig.Nivel == -1 && hOrig.ConRio == false && hOrig.TerrenoFinal == tipoTerreno.Agua) || ((hOrig.TerrenoFinal) != tipoTerreno.Agua && hOrig.ConRio) || (hOrig.Nivel >= 0 && hOrig.ConRio))
				{
					retorno[1] = true;
					return retorno;
				}
				// Hay cobertura si el hexagono ORIGEN esta a un nivel inferior que el siguiente
				// Me lo devuelve por la izquierda el foreach, así que set voy pilando los menores niveles
				// y si el nivel de ese hexágono es menor que el del siguiente hay cobertura
				else
				{
					// Me posiciono al principio
					ebAux.Reset();
					// En caso de que haya 1 elemento, ser el primero o el segundo, no importa
					// La LdV la he cogido entre los niveles y arboles
					//  del objetivo y los niveles del atacante, pero no incorpora niveles o arboles intermedios
					// Sin hexagonos en la linea no hay cobertura, como entre hexagonos contiguos
					if(!ebAux.MoveNext())
						return retorno;
					// Primer hexagono de la linea
					System.Drawing.Point pOrig = (Point)ebAux.Current;
					Hexagono hOrigAux = MapaHex[pOrig.X, pOrig.Y];

					// Si el nivel es el mismo, hay cobertura
					// Uso los valores del punto (hexagono) en el array
					if(hOrigAux.Nivel == nivelM1  && nivelM1 >= nivelM2)
					{
						retorno[1] = true;
					}
					else
					{
						retorno[1] = false;
					}
				}

				return retorno;
			}
		}
		#endregion

		#region ANGULO DE DISPARO
		private float distanciaPuntos(Point p1, Point p2)
		{
			// The differences are widened to long before squaring, so large pixel offsets cannot
			// overflow int.
			return (float)(Math.Sqrt((double)(((long)(p1.X - p2.X)) * ((long)(p1.X - p2.X))) + ((double)(((long)(p1.Y - p2.Y)) * ((long)(p1.Y - p2.Y))))));
		}

		/// <summary>
		/// Recorre el mapa desde el hexagono de origen en la direccion indicada hasta llegar a la columna de destino
		/// </summary>
		/// <param name="filOrig">Fila de origen</param>
		/// <param name="colOrig">Columna de origen</param>
		/// <param name="dirBusqueda">Direccion de busqueda</param>
		/// <param name="filDest">Fila de destino</param>
		/// <param name="colDest">Columna de destino</param>
		/// <param name="filEncontrada">Fila encontrada</param>
		/// <param name="colEncontrada">Columna encontrada</param>
		/// <returns>Verdad si se alcanza la columna de destino</returns>
		private bool encuentraMismaColumna(int filOrig, int colOrig, int dirBusqueda, int filDest, int colDest, out int filEncontrada, out int colEncontrada)
		{
			// Por defecto nos ha devuelto los valores del hexagono de origen
			filEncontrada = filOrig;
			colEncontrada = colOrig;

			// Si es el mismo valor de columna Compruebo j
			if(colOrig == colDest)
				return true;
			else
			{
				// Sigo recorriendo la ruta hasta que encuentro la columna, sin pasarme del limite del mapa,
				// o hasta que encuentre una columna de nuevo
				// 0 Anv, 1 Nor/Der, 2 Sur/Der, 3 Det, 4 Nor/Izq, 5 Sur/Izq
				int filAux = filOrig;
				int colAux = colOrig;
				switch(dirBusqueda)
				{
					case 0:
						return false;
					case 1:
						while((colAux != colDest) && ((filAux > -Alto) && (colAux < 2 * (Ancho - 1))))
						{
							// An even column steps up a row as it moves right, because odd columns
							// sit half a hex lower.
							if(colAux % 2 == 0)
							{
								// Arriba
								filAux--;
								//Arriba derecha
								colAux++;
							}
							else
							{
								// Arriba derecha
								colAux++;
							}
						}
						break;
					case 2:
						while((colAux != colDest) && ((filAux < 2 * (Alto - 1)) && (colAux < 2 * (Ancho - 1))))
						{
							if(colAux % 2 == 0)// Abajo derecha
							{
								colAux++;
							}
							else
							{
								// Abajo derecha
								filAux++;
								colAux++;
							}
						}
						break;
					case 3:
						return false;
					case 4:
						while((colAux != colDest) && ((filAux < 2 * (Alto - 1)) && (colAux > -Ancho)))
						{
							if(colAux % 2 == 0)// Abajo izquierda
							{
								colAux--;
							}
							else// Abajo izquierda
							{
								filAux++;
								colAux--;
							}
						}
						break;
					case 5:
						while((colAux != colDest) && ((filAux > -Alto) && (colAux > -Ancho)))
						{
							if(colAux % 2 == 0)
							{
								// Arriba izquierda
								filAux--;
								// Arriba izquierda
								colAux--;
							}
							else
							{
								// Arriba izquierda
								colAux--;
							}
						}
						break;
				}
				// Si ha encontrado el elemento, me devuelve verdad y los valores calculados. Si no, falso
				// Hay que tener en cuenta que puede que por los bordes no se salga, como no se tenga que salir el numero total de iteraciones
				if(colAux == colDest)
				{
					filEncontrada = filAux;
					colEncontrada = colAux;

					return true;
				}
				else
					return false;
			}
		}

		/// <summary>
		/// Se debe de poder disparar siempre
		/// </summary>
		/// <param name="filOrig">Fila del atacado</param>
		/// <param name="colOrig">Columna del atacado</param>
		/// <param name="ladoOrig">Lado hacia el que mira</param>
		/// <param name="filDest">Fila del atacante</param>
		/// <param name="colDest">Columna del atacante</param>
		/// <returns>Angulo de disparo</returns>
		public anguloDisparo anguloDeDisparo(int filOrig, int colOrig, int ladoOrig, int filDest, int colDest)
		{
			// The result stays Error when no branch below matches.
			anguloDisparo angRes = anguloDisparo.Error;

			// A partir del lado de ataque, calculo los colores adyacentes
			int filAux = filOrig;
			int colAux = colOrig;

			// A partir del ladoOrig (desde donde ataca el mech) obtengo la posición del los vecinos "adyacentes"
			switch(ladoOrig)
			{
				case 0:
					// Fila más 1, misma columna
					filAux = filOrig + 1;
					break;
				case 1:
					// Columna par, misma fila; Columna impar, fila más 1
					if((colOrig % 2) != 0)
						filAux = (filOrig + 1);
					// Columna menos 1
					colAux = (colOrig - 1);
					break;
				case 2:
					// Columna par, fila menos 1; Columna impar, misma fila
					if((colOrig % 2) == 0)
						filAux = (filOrig - 1);
					// Columna menos 1
					colAux = (colOrig - 1);
					break;
				case 3:
					// Fila menos 1, misma columna
					filAux = filOrig - 1;
					break;
				case 4:
					// Columna par, fila menos 1; Columna impar, misma fila
					if((colOrig % 2) == 0)
						filAux = (filOrig - 1);
					// Columna más 1
					colAux = (colOrig + 1);
					break;
				case 5:
					// Columna par, misma fila; Columna impar, fila más 1
					if((colOrig % 2) != 0)
						filAux = (filOrig + 1);
					// Columna más 1
					colAux = (colOrig + 1);
					break;
			}

			// A partir de aqui, ya tengo todos los datos que necesito: el lado de ataque, la posición de ataque, la posición V+1          
			// Si cae en el lado de ataque - frontal; en V + 1, posterior
			// Si cae posterior o lateral delanto, lateral detrás - Izquierdo
			// Si cae posterior o lateral detrás, lateral delante - Derecho

			// Realizar los diferentes cálculos
			// 1 para el que tengo el reto de hexagonos
			bool[] cumpleResto = new bool[4];
			// Donde estan el resto de lados que valen
			Point[] posiciones = new Point[] { new Point(0, 0), new Point(0, 0), new Point(0, 0), new Point(0, 0) };
			int filAux2 = 0;
			int colAux2 = 0;

			// (ladoOrig + 5) % 6 and (ladoOrig + 1) % 6 are the two sides next to ladoOrig,
			// wrapping from 5 back to 0.
			cumpleResto[0] = encuentraMismaColumna(filOrig, colOrig, (ladoOrig + 5) % 6, filDest, colDest, out filAux2, out colAux2);
			posiciones[0].X = filAux2;
			posiciones[0].Y = colAux2;

			cumpleResto[1] = encuentraMismaColumna(filOrig, colOrig, (ladoOrig + 1) % 6, filDest, colDest, out filAux2, out colAux2);
			posiciones[1].X = filAux2;
			posiciones[1].Y = colAux2;

			cumpleResto[2] = encuentraMismaColumna(filAux, colAux, (ladoOrig + 2) % 6, filDest, colDest, out filAux2, out colAux2);
			posiciones[2].X = filAux2;
			posiciones[2].Y = colAux2;

			cumpleResto[3] = encuentraMismaColumna(filAux, colAux, (ladoOrig + 4) % 6, filDest, colDest, out filAux2, out colAux2);
			posiciones[3].X = filAux2;
			posiciones[3].Y = colAux2;

			// Dependera del sentido de los agujas del reloj/contrario
			// Depende de donde este el objetivo, devuelvo el angulo de ataque
			switch(ladoOrig)
			{
				// Lado 0
				case 0:
					// Los dos lados de casi delante
					if(cumpleResto[0] && cumpleResto[1] && cumpleResto[2] && cumpleResto[3])
					{
						// Delante si es menor o igual
						if(filDest <= filOrig)
							angRes = anguloDisparo.Frontal;
						// Detras si es mayor
						else
							angRes = anguloDisparo.Posterior;
					}
					else if(cumpleResto[0] && cumpleResto[3])
					{
						// Delante opcion 2
						if(filDest <= posiciones[0].X)
							angRes = anguloDisparo.Frontal;
						// Detras opcion 2
						else if(filDest >= posiciones[3].X)
							angRes = anguloDisparo.Posterior;
						else
							angRes = anguloDisparo.Izquierdo;
					}
					else if(cumpleResto[1] && cumpleResto[2])
					{
						// Delante 3
						if(filDest <= posiciones[1].X)
							angRes = anguloDisparo.Frontal;
						// Detras 3
						else if(filDest >= posiciones[2].X)
							angRes = anguloDisparo.Posterior;
						else
							angRes = anguloDisparo.Derecho;
					}
					break;
				// All four walks succeed when the target shares the start column, since every walk
				// then begins on it. In that case only the row decides, as in cases 0 and 3.
				case 1:
					if(cumpleResto[1])
					{
						if(filDest <= posiciones[1].X)
							angRes = anguloDisparo.Frontal;
						else
							angRes = anguloDisparo.Derecho;
					}
					else if(cumpleResto[3])
					{
						if(filDest >= posiciones[3].X)
							angRes = anguloDisparo.Posterior;
						else
							angRes = anguloDisparo.Izquierdo;
					}
					break;
				case 2:
					if(cumpleResto[0])
					{
						if(filDest >= posiciones[0].X)
							angRes = anguloDisparo.Frontal;
						else
							angRes = anguloDisparo.Izquierdo;
					}
					else if(cumpleResto[2])
					{
						if(filDest <= posiciones[2].X)
							angRes = anguloDisparo.Posterior;
						else
							angRes = anguloDisparo.Derecho;
					}
					break;
				case 3:
					// Los dos lados de casi delante
					if(cumpleResto[0] && cumpleResto[1] && cumpleResto[2] && cumpleResto[3])
					{
						// Delante si es mayor o igual
						if(filDest >= filOrig)
							angRes = anguloDisparo.Frontal;
						// Detras si es menor
						else
							angRes = anguloDisparo.Posterior;
					}
					else if(cumpleResto[0] && cumpleResto[3])
					{
						// Delante opcion 2
						if(filDest >= posiciones[0].X)
							angRes = anguloDisparo.Frontal;
						// Detras opcion 2
						else if(filDest <= posiciones[3].X)
							angRes = anguloDisparo.Posterior;
						else
							angRes = anguloDisparo.Izquierdo;
					}
					else if(cumpleResto[1] && cumpleResto[2])
					{
						// Delante 3
						if(filDest >= posiciones[1].X)
							angRes = anguloDisparo.Frontal;
						// Detras 3
						else if(filDest <= posiciones[2].X)
							angRes = anguloDisparo.Posterior;
						else
							angRes = anguloDisparo.Derecho;
					}
					break;
				case 4:
					if(cumpleResto[1])
					{
						if(filDest >= posiciones[1].X)
							angRes = anguloDisparo.Frontal;
						else
							angRes = anguloDisparo.Derecho;
					}
					else if(cumpleResto[3])
					{
						if(filDest <= posiciones[3].X)
							angRes = anguloDisparo.Posterior;
						else
							angRes = anguloDisparo.Izquierdo;
					}
					break;
				case 5:
					if(cumpleResto[0])
					{
						if(filDest <= posiciones[0].X)
							angRes = anguloDisparo.Frontal;
						else
							angRes = anguloDisparo.Izquierdo;
					}
					else if(cumpleResto[2])
					{
						if(filDest >= posiciones[2].X)
							angRes = anguloDisparo.Posterior;
						else
							angRes = anguloDisparo.Derecho;
					}
					break;
			}

			return angRes;
		}
		#endregion 
		#endregion

		// Antes estaba en Hexagono como estatico
		// Debido a problemas con esto, muevo esto a Mapa, que se entiende mejor
		private static Bitmap bmHex = new Bitmap(Path.Combine(Application.StartupPath, "imag", "Masks", "ground.bmp"));
	}
}
