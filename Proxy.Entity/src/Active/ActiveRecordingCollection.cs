/*
 * Derives from List<ActiveRecording> and adds no members, so it behaves exactly as that list.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Active
{
    public class ActiveRecordingCollection : List<ActiveRecording>
    {
    }
}
