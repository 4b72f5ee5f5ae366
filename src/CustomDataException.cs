/*
 * Exception type that carries only a message, passed on to Exception.
 */
using System;

	
	internal sealed class CustomDataException : Exception
	{
		public CustomDataException(string message) : base(message)
		{

		}
	}
