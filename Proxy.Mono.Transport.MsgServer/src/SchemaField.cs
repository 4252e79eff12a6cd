using System;

namespace Proxy.Mono.Transport.MsgServer
{
    /// <summary>
    /// One column of a dataset schema: its name, its type letter ('i' 32-bit number, 's' string,
    /// 't' file time, 'p' bytes, 'r' nested record) and the field ID its values use in a Record.
    /// A value type: a lookup that finds no column gives the default field (null name, key 0).
    /// </summary>
    public struct SchemaField
    {
        public string name;
        public char type;
        public UInt32 key;

        public SchemaField(string name, char type, UInt32 key)
        {
            this.name = name;
            this.type = type;
            this.key = key;
        }
    }
}
