/*
 * Exception whose Message returns exactly the text given to its constructor.
 */
using System;

namespace BattleTech
{
  public class MiException : System.Exception
  {
    private string mensaje = "";

    public MiException(string msj)
    {
      mensaje = msj;
    }

	public override string Message
	{
	  get
	  {
		return mensaje;
	  }
	}
  }
}
