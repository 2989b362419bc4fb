/*
 * Exception type whose only constructor requires both a message and an inner cause.
 */
using System;

namespace SoundBox.CustomCultures {
	public class CustomCultureException : Exception {

		public CustomCultureException (string message, Exception innerException) : base (message, innerException)
		{
		}
	}
}
