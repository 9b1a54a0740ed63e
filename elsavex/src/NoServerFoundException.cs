/*
 * Exception type with the usual constructors; the serialization constructor passes neither info
 * nor context to the base.
 */
using System;
using System.Runtime.Serialization;

public class NoServerFoundException : Exception {
	public NoServerFoundException() : base() {}
	public NoServerFoundException(string message) : base(message) {}
	public NoServerFoundException(string message, Exception inner) : base(message, inner) {}
	protected NoServerFoundException(SerializationInfo info, StreamingContext context) {}
}
