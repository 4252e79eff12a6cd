/*
 * A plain list of UserCategoryData items, adding nothing to List.
 */
using System.Collections.Generic;

namespace Proxy.Entity.Web
{
    public class UserCategoryDataCollection : List<UserCategoryData>
    {
    }
}
