/*
 * Exception that carries the SQLite result code behind the error. The constructor is protected, so
 * code outside subclasses creates instances through New.
 */
using System;
using SQLite;

namespace SQLite4Unity3d
{
    public class SQLiteException : System.Exception
    {
        protected SQLiteException(SQLite3.Result r, string message)
            : base(message)
        {
            Result = r;
        }

        public SQLite3.Result Result { get; private set; }

        public static SQLiteException New(SQLite3.Result r, String message)
        {
            return new SQLiteException(r, message);
        }
    }
}
