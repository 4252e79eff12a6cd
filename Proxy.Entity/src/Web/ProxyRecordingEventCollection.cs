/*
 * A plain list of ProxyRecordingEvent items that adds nothing to List's members.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class ProxyRecordingEventCollection : List<ProxyRecordingEvent>
    {
    }
}
