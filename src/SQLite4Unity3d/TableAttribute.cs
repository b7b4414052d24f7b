// The record classes name sqlite-net's key attributes as SQLite4Unity3d wrote them; sqlite-net
// knows them only by their own types, so the names lead to those.
global using PrimaryKeyAttribute = SQLite.PrimaryKeyAttribute;
global using AutoIncrementAttribute = SQLite.AutoIncrementAttribute;
using System;

namespace SQLite4Unity3d
{
    /// <summary>
    /// The table of a record type, on classes and structs alike; sqlite-net reads it as its own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class TableAttribute : SQLite.TableAttribute
    {
        public TableAttribute(string name) : base(name)
        {
        }
    }
}
