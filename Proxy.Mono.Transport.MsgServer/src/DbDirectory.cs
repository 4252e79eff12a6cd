using System;
using System.Collections.Generic;

namespace Proxy.Mono.Transport.MsgServer
{
    /// <summary>
    /// The datasets a process serves, by name. A requested name is the dataset's name, optionally
    /// followed by a backslash and a table ("data\49158\HTML Format" opens dataset "data" for
    /// table "49158\HTML Format"). Shared by every connection's DbServer, so it is locked.
    /// </summary>
    public class DbDirectory
    {
        private class Entry
        {
            public DatasetFactory Factory;
            public SchemaField[] Schema;
        }

        private Dictionary<string, Entry> datasets_ = new Dictionary<string, Entry>();

        /// <summary>
        /// A second registration under the same name replaces the first.
        /// </summary>
        public void RegisterDataset(string name, DatasetFactory factory, SchemaField[] schema)
        {
            lock (datasets_)
            {
                datasets_[name] = new Entry { Factory = factory, Schema = schema };
            }
        }

        /// <summary>
        /// A new dataset for the requested name, or null when no dataset has that name.
        /// </summary>
        internal IMsgSrvDataset OpenDataset(string requested, IMsgSrvReplyTarget replyTarget)
        {
            string name = requested;
            string table = "";
            int split = requested.IndexOf('\\');
            if (split >= 0)
            {
                name = requested.Substring(0, split);
                table = requested.Substring(split + 1);
            }

            Entry entry;
            lock (datasets_)
            {
                if (!datasets_.TryGetValue(name, out entry))
                {
                    return null;
                }
            }
            return entry.Factory(table, replyTarget);
        }
    }
}
