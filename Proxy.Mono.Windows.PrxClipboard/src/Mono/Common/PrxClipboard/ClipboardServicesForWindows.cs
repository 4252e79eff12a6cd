using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Proxy.Mono.Common.PrxClipboard;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Common.PrxClipboard
{
    /// <summary>
    /// Windows clipboard service that holds the current clipboard text in memory and exchanges it
    /// as a data object.
    /// </summary>
    public class ClipboardServicesForWindows : ClipboardServices
    {
        private InstanceLogger instanceLogger;

        #region Constructor, Destructor
        public ClipboardServicesForWindows()
        {
            ContentsChangedEventsEnabled = false;
            CurrentContentString = null;
        }
        #endregion

        /// <summary>
        /// Only stores the text; it is packed later by CaptureLocalClipboard.
        /// </summary>
        public void SendClipboardString(string content)
        {
            CurrentContentString = content;
        }

        #region Overridden methods
        private bool ContentsChangedEventsEnabled { get; set; }
        public string CurrentContentString { get; private set; }

        public event OnContentsChanged ContentsChanged;

        /// <summary>
        /// The other side's text has come in (GetClientClipboard), with that text (null if none).
        /// </summary>
        public event EventHandler<string> ClientClipboardArrived;

        public void EnableContentsChangedEvents(bool enable)
        {
            ContentsChangedEventsEnabled = true;
        }

        /// <summary>
        /// Returns false with no usable port (-1), so no clipboard transport is offered from here.
        /// </summary>
        public bool GetClipboardProtocol(out TransportProtocols protocol, out Int32 port)
        {
            protocol = TransportProtocols.NamedPort;
            port = -1;

            return false;
        }

        public void SignalReverseConnection(string reference)
        {
           // no-op currently on Windows
        }

        /// <summary>
        /// Capture the clipboard data outside of a delay rendering event
        /// </summary>
        /// <param name="dataobj"></param>
        /// <returns></returns>
        public int CaptureLocalClipboard(out Mono.Common.PrxDataObject.ProxyDataObject dataobj)
        {
            ProxyDataObjectForWindows obj = new ProxyDataObjectForWindows();
            // Nothing copied yet gives an empty data object.
            if (CurrentContentString != null)
                obj.CacheClipboardString(CurrentContentString);
            dataobj = obj;
            return 0;
        }

        /// <summary>
        /// Called by the Client/local proxy when a paste event has occurred 
        /// </summary>
        /// <param name="clsmsgserver"></param>
        /// <returns></returns>
        public async Task<int> GetClientClipboard(ClipboardMessageServer clsmsgserver)
        {

            // Order matters: the dataset must be delay-rendered before its formats can be
            // enumerated and rendered one by one.
            ProxyDataObjectForWindows winObj = new ProxyDataObjectForWindows();
            
            // First call triggers callback to DelayRendering
            await winObj.DelayRenderDataset(clsmsgserver);

            // Enumerat pending data
            winObj.BeginEnumFormats();

            KeyValuePair<uint, Mono.Common.PrxDataObject.FormatEtc> fmt;
            while (winObj.EnumNext(out fmt))
            {
                await winObj.RenderDataViaDataset(fmt.Key);
            }

            // Takes the text from the first format found that has data; null if none came back.
            CurrentContentString = winObj.RenderToString();
            // The server keeps the filled object for later requests.
            clsmsgserver.DataObject = winObj;
            ClientClipboardArrived?.Invoke(this, CurrentContentString);

            return 0;
        }

        public int StopClipboard()
        {
            return 0;
        }

        private InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                {
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                }

                return instanceLogger;
            }
        }


        #endregion
    }
}
