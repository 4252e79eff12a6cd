using System;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Transport.MsgServer
{
    /// <summary>
    /// Builds a dataset for one request; table is the part of the requested name after the
    /// dataset's own name ("" when there is none).
    /// </summary>
    public delegate IMsgSrvDataset DatasetFactory(string table, IMsgSrvReplyTarget replyTarget);

    /// <summary>
    /// A table served through DbServer. An enumeration is EnumStart, then EnumNext and
    /// GetCurrent for each row while EnumNext returns S_OK, then EnumEnd.
    /// </summary>
    public interface IMsgSrvDataset
    {
        int EnumStart(Record record);
        int EnumNext();
        int GetCurrent(out Record record);
        int EnumEnd();

        int SetRecord(UInt32 nFlags, Record record);
        int SetGetRecord(UInt32 nFlags, Record record, out Record recordGet);
        int DeleteRecord(UInt32 nFlags, Record record);
        int GetRecord(Record record, out Record recordGet);
        int EnableNotification(UInt32 nFlags, UInt32 nBitFlags, Record record);
    }
}
