/*
 * Exception the game throws for its own errors, such as a missing spawn resource.
 */
using System;

public class PEException : Exception
{
	public PEException(string message) : base(message)
	{
	}
}
