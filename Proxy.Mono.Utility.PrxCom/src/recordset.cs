/*
 * An ordered list of Record objects with no members beyond those of List.
 */
namespace Proxy.Mono.Utility.PrxCom
{
	using System.Collections.Generic;

	public class RecordSet : List<Record>
	{
	}
}
