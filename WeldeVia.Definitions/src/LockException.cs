/*
 * Defines LockException with two subclasses, DatabaseLockException and MandantLockException. Each
 * forwards the three usual Exception constructors unchanged, so catching LockException also
 * handles both subclasses.
 */
using System;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Adds no members; only the type itself distinguishes it from other exceptions.
    /// </summary>
    public class LockException : Exception
    {
        public LockException()
            : base()
        { }
        public LockException(string message)
            : base(message)
        { }
        public LockException(string message, Exception inner) : base(message, inner) { }
    }

    public class DatabaseLockException : LockException
    {
        public DatabaseLockException()
            : base()
        { }
        public DatabaseLockException(string message)
            : base(message)
        { }
        public DatabaseLockException(string message, Exception inner) : base(message, inner) { }
    }

    public class MandantLockException : LockException
    {
        public MandantLockException()
            : base()
        { }
        public MandantLockException(string message)
            : base(message)
        { }
        public MandantLockException(string message, Exception inner) : base(message, inner) { }
    }

}
