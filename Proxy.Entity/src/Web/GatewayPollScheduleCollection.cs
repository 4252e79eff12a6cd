/*
 * Named list of GatewayPollSchedule that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class GatewayPollScheduleCollection : List<GatewayPollSchedule>
    {
    }
}
