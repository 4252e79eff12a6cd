/*
 * Keeps a table of clipboard formats that are announced first and filled in later from a remote
 * message server. DelayRenderDataset must run first: it stores the server and queries the "format"
 * dataset, adding an empty entry for each record's number, name, aspect, tymed and byte size.
 * RenderDataViaDataset later fetches one format's bytes in chunks and caches them, and
 * RetrieveData returns them. Table changes go under crit_, and subclasses supply the format naming
 * and conversion.
 */
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Utility.PrxCom;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Proxy.Mono.Common.PrxDataObject
{
    public class FormatEtc
    {
        public string name_;

        public uint aspect_;
        public uint tymed_;
        public uint size_;
        public byte[] data_;
    }
    
    public abstract class ProxyDataObject
    {
        protected PrxCriticalSection crit_;

        /// <summary>
        /// Keyed by the numeric format; each format has at most one entry, and a later announcement
        /// replaces the earlier one.
        /// </summary>
        protected Dictionary<uint, FormatEtc> formats_;

        protected MessageServer msgserver_;

        public ProxyDataObject()
        {
            crit_ = new PrxCriticalSection();
            formats_ = new Dictionary<uint, FormatEtc>();
        }

        /// <summary>
        /// The key of each field is its column index in the remote record; GetFieldIndex looks
        /// fields up by name.
        /// </summary>
        public static SchemaField[] ClipboardFormatSchema =
        {
            new SchemaField("format", 'i', 0),
            new SchemaField("formatname", 's', 1),
            new SchemaField("aspect", 'i', 2),
            new SchemaField("tymed", 'i', 3),
            new SchemaField("sizebytes", 'i', 4),            
        };

        public static SchemaField[] ClipboardDataSchema =
        {
            new SchemaField("data", 'p', 0),
        };

        public static uint GetFieldIndex(SchemaField[] Schema, string s)
        {
            SchemaField f = Array.Find(Schema, v => s == v.name);
            
            return f.key; 
        }

        public async Task<int> DelayRenderDataset(MessageServer msgserver)
        {
            this.msgserver_ = msgserver;
            // With no server, nothing is registered, and RenderDataViaDataset has nothing to
            // query.
            if (this.msgserver_ == null) return 0;

            // Generate a query for all clipboard formats available.
            RemoteTable query = new RemoteTable(this.msgserver_);
            query.SetDataset("format", "");

            // Get the fields of interest
            uint format = GetFieldIndex(ProxyDataObject.ClipboardFormatSchema, "format");
            uint formatname = GetFieldIndex(ProxyDataObject.ClipboardFormatSchema, "formatname");
            uint aspect = GetFieldIndex(ProxyDataObject.ClipboardFormatSchema, "aspect");
            uint tymed = GetFieldIndex(ProxyDataObject.ClipboardFormatSchema, "tymed");
            uint sizebytes = GetFieldIndex(ProxyDataObject.ClipboardFormatSchema, "sizebytes");

            // Render each format
            RecordSet recordset = await query.EnumerateAsync();

            foreach (Record rec in recordset)
            {
                uint sformat;
                string sformatname;
                uint saspect, stymed, ssize;

                rec.GetField(format, out sformat);
                rec.GetField(formatname, out sformatname);
                rec.GetField(aspect, out saspect);
                rec.GetField(tymed, out stymed);
                rec.GetField(sizebytes, out ssize);

                // Only metadata is stored here; data_ stays null until RenderDataViaDataset caches
                // bytes for this format.
                this.DelayRenderData(sformat, sformatname, saspect, stymed, ssize);
            }

            return 0;
        }

        public async Task<int> RenderDataViaDataset(uint format)
        {
            uint sizebytes = 0;
            string strnameOptional = "";
            FormatEtc etc;

            if (this.formats_.TryGetValue(format, out etc))
            {
                sizebytes = etc.size_;
                strnameOptional = etc.name_;
            }
            // A format that was never announced, or that was announced with size zero, returns 1
            // and sends no query.
            if (sizebytes == 0) return 1;

            byte[] data = new byte[sizebytes];
            int pos = 0;

            // Generate a query for data on these available formats.
            RemoteTable query = new RemoteTable(this.msgserver_);
            string strname = "";
            // The dataset is named by the format number, plus the name when one exists, for
            // example format 49154 named "HTML Format" gives 49154\HTML Format, and format 13 with
            // no name gives 13.
            if( strnameOptional != null && strnameOptional.Length > 0 )
            {
                strname = string.Format("{0}\\{1}", format, strnameOptional);
            }
            else 
            {
                strname = string.Format("{0}", format);
            }
            query.SetDataset("data", strname);

            // Get the fields of interest
            uint data_hash = GetFieldIndex(ProxyDataObject.ClipboardDataSchema, "data");

            // Collect the data chunks
            RecordSet recordset = await query.EnumerateAsync();

            foreach (Record rec in recordset)
            {
                byte[] sdata;
                rec.GetField(data_hash, out sdata);
                if (sdata == null) continue;
                // If the chunks grow beyond the announced size, the method returns 1 and caches
                // nothing; if fewer bytes arrive, the unfilled tail stays zero and is cached
                // anyway.
                if (sdata.Length > data.Length - pos) return 1;
                Array.Copy(sdata, 0, data, pos, sdata.Length);
                pos += sdata.Length;
            }
            this.CacheData(format, data);
            return 0;
        }

        #region IDataObject

        public abstract uint FormatFromName(string format);

        /// <summary>
        /// Overwrites any existing entry for this format, which also drops bytes cached for it
        /// earlier; always returns 0.
        /// </summary>
        public int DelayRenderData(uint format, string name, uint aspect, uint tymed, uint sizebytes)
        {
            using (new SimpleLock(ref crit_, true))
            {
                FormatEtc etc = new FormatEtc();
                etc.name_ = name;
                etc.aspect_ = aspect;
                etc.tymed_ = tymed;
                etc.size_ = sizebytes;
                etc.data_ = null;

                this.formats_[format] = etc;
            }
            return 0;
        }

        /// <summary>
        /// -1 means enumeration has not started, so EnumNext returns false until BeginEnumFormats
        /// sets the cursor to 0.
        /// </summary>
        protected int enumerator_ = -1;

        public bool BeginEnumFormats()
        {
            using (new SimpleLock(ref crit_, true))
            {
                enumerator_ = 0;
            }
            return true;
        }

        /// <summary>
        /// Returns the entry at the cursor and advances it; once past the last entry it keeps
        /// returning false with a default pair until BeginEnumFormats is called again.
        /// </summary>
        public bool EnumNext(out KeyValuePair<uint, FormatEtc> pair)
        {
            using (new SimpleLock(ref crit_, true))
            {
                if (enumerator_ != -1 && enumerator_ < formats_.Count)
                {
                    pair = formats_.ElementAt(enumerator_++);
                    return true;
                }
            }
            pair = new KeyValuePair<uint, FormatEtc>();
            return false;
        }

        /// <summary>
        /// A format with no entry throws inside the lock, the exception is swallowed, and the data
        /// is dropped; the result is 0 in every case.
        /// </summary>
        public int CacheData(uint format, byte[] data)
        {
            try
            {
                using (new SimpleLock(ref crit_, true))
                {
                    this.formats_[format].data_ = data;
                }
            }
            catch (Exception)
            {

            }
            return 0;
        }

        /// <summary>
        /// Returns null both for formats that were never announced and for formats that are
        /// announced but not yet rendered.
        /// </summary>
        public byte[] RetrieveData(uint format)
        {
            FormatEtc etc;
            if (this.formats_.TryGetValue(format, out etc))
            {
                return etc.data_;
            }
            return null;
        }

        public abstract byte[] DataFromObject(uint format, Object obj);

        public abstract string FormatName(uint format);

        public abstract object FormatValue(uint format, FormatEtc fmtetc);

        public abstract uint RegisterFormat(string formatName);
        #endregion
    }
}
