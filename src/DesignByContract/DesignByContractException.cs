using System;

namespace DesignByContract
{
	public class DesignByContractException : Exception
	{
		protected DesignByContractException()
		{
		}

		protected DesignByContractException(string message) : base(message)
		{
		}

		protected DesignByContractException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
