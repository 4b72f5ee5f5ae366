using System;

namespace DesignByContract
{
	/// <summary>
	/// An assertion exception.
	/// </summary>
	public class AssertionException : DesignByContractException
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public AssertionException()
		{
		}

		/// <summary>
		/// Constructor with a message.
		/// </summary>
		/// <param name="message">The message.</param>
		public AssertionException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructor with a message and an inner exception.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="innerException">The inner exception.</param>
		public AssertionException(string message, Exception innerException) : base(message, innerException)
		{}
	}
}
