using System;

	namespace BattleTech
{
	/// <summary>
	/// Esta clase define un elemento usado en las Listas Ordenables del
	/// Mecanizador de BattleMech. El objetivo es disponer de dos valores 
	/// asociables a un nombre para facilitar el ordenamiento por 
	/// atributo tanto por las etiquetas como por los codigos
	/// </summary>
	[Serializable]
	public class ElementoListaEquipo
	{
		/// <summary>
		/// Public fields on a Serializable class, so renaming them changes the serialized form of
		/// stored elements.
		/// </summary>
		public int codigo;
		public string nombre;

		/// <summary>
		/// Constructor con parametros que inicializan los campos de la clase
		/// </summary>
		/// <param name="cod">Codigo del elemento</param>
		/// <param name="nomb">Nombre del elemento (etiqueta)</param>
		public ElementoListaEquipo(int cod, string nomb) 
		{
			this.codigo = cod;
			this.nombre = nomb;
		}

		/// <summary>
		/// Redefinicion de ToString para que el elemento se muestre por su nombre
		/// en las listas ordenables que lo utilicen
		/// </summary>
		/// <returns>Devuelvo el nombre del elemento de la lista</returns>
		public override string ToString()
		{
			// List controls show this element by its name; the code is carried along but never
			// displayed.
			return this.nombre;
		}
	}
}
