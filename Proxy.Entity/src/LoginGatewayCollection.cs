/*
 * Named list of LoginGateway that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace Proxy.Entity
{
    public class LoginGatewayCollection : List<LoginGateway>
    {
    }
}
