/*
 * Internal exception type whose constructors hand a message and an optional inner exception
 * straight to Exception.
 */
using System;

namespace ValsaRel {
  internal class SerializerException : Exception {
    public SerializerException(string Message) : base(Message) {
    }

    /// <summary>
    /// Copies the wrapped exception's message and keeps it as the inner exception; a null Ex throws
    /// NullReferenceException.
    /// </summary>
    public SerializerException(Exception Ex) : base(Ex.Message, Ex) {
    }

    public SerializerException(string Message, Exception InnerException) : base(Message, InnerException) {
    }

    public SerializerException() {
    }
  }
}
