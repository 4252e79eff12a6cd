/*
 * Reads and writes a remote host's access entries in three areas (admin, settings, service) and in
 * a separate TS users list, all through the HostManager exposed by the injected parser. The read
 * methods fetch an area's security object, cast it to IProxySecurity_v9, and turn each of its
 * entries into a rights object through the parser's Parse methods. The write methods build a new
 * descriptor from the caller's rights and assign it to the area's security property, so the
 * caller's list must hold every entry that should remain. The domain, user and group lookups use
 * the first area the caller's read flags allow.
 */
using Proxy.Common.Enums;
using Proxy.Entity.Security;
using Proxy.Entity.Web;
using Proxy.Log;
using ProxySDKv10;
using ProxyAccountType = Proxy.Common.Enums.ProxyAccountType;
using System;
using System.Linq;
using System.Security.AccessControl;

namespace Proxy.Security
{
	public class ProxyHostSecurityHelper : HelperBase
	{
		/// <summary>
		/// Supplies both the HostManager used by every method and the Parse methods that convert
		/// host entries and masks into rights objects.
		/// </summary>
		private readonly ProxyHostSecurityParser m_HostSecurityParser;

		public ProxyHostSecurityHelper(ProxyHostSecurityParser hostSecurityParser) => this.m_HostSecurityParser = hostSecurityParser;

		/// <summary>
		/// Each read flag enables one area, read in the order admin, settings, service. An area
		/// whose flag is off yields an empty collection, never null. A null security object for an
		/// enabled area throws ProxyException, and any rights already read for earlier areas are
		/// discarded.
		/// </summary>
		public RemoteHostSecurity GetRemoteHostSecurity(string locale, bool readSvcSec, bool readSetSec, bool readAdmSec)
		{
			var remoteHostSecurity = new RemoteHostSecurity();
			var svcRights = new HostServiceRightsCollection();
			var admRights = new HostAdminRightsCollection();
			var setRights = new HostSettingsRightsCollection();

			if (readAdmSec)
			{
				// The explicit cast throws InvalidCastException if the object is non-null but not
				// IProxySecurity_v9, so the null check below only catches a null result.
				var admSec = (IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetAdminSecurity();
				if (admSec != null)
				{
					foreach (IProxySecurityEntry entry in admSec.security.securityEntries)
					{
						// One rights object per host entry, in the order the host lists them, so
						// an account with both an allow and a deny entry appears twice.
						admRights.Add(this.m_HostSecurityParser.ParseHostAdminRights(entry, true, locale));
					}
				}
				else
				{
					throw new PrxException.ProxyException("Connect to Host may be broken");
				}
			}

			if (readSetSec)
			{
				var setSec = (IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetSettingSecurity();
				if (setSec != null)
				{
					foreach (IProxySecurityEntry entry in setSec.security.securityEntries)
					{
						setRights.Add(this.m_HostSecurityParser.ParseHostSettingsRights(entry, true, locale));
					}
				}
				else
				{
					throw new PrxException.ProxyException("Connect to Host may be broken");
				}
			}
			if (readSvcSec)
			{
				var svcSec = (IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetServiceSecurity();
				if (svcSec != null)
				{
					foreach (IProxySecurityEntry entry in svcSec.security.securityEntries)
					{
						svcRights.Add(this.m_HostSecurityParser.ParseHostServiceRights(entry, true, locale));
					}
				}
				else
				{
					throw new PrxException.ProxyException("Connect to Host may be broken");
				}
			}
			// Collections are assigned even when empty, so consumers can enumerate all three
			// without null checks.
			remoteHostSecurity.HostAdminRights = admRights;
			remoteHostSecurity.HostServiceRights = svcRights;
			remoteHostSecurity.HostSettingsRights = setRights;
			return remoteHostSecurity;
		}

		/// <summary>
		/// The host's entries for one account (matched by its SID) in the admin, settings and
		/// service areas: one row for its allow entries and one for its deny entries, each with the
		/// rights of the three areas (null where the area has no such entry for it). An account
		/// without entries gives an empty collection.
		/// </summary>
		public ProxyRemoteHostSecurityCollection GetRemoteHostSecurityForUser(string sid, string locale)
		{
			var result = new ProxyRemoteHostSecurityCollection();
			// All three areas are read, so this throws whenever any one of them returns a null
			// security object.
			var hostSecurity = this.GetRemoteHostSecurity(locale, true, true, true);
			foreach (var aceType in new[] { AceType.AccessAllowed, AceType.AccessDenied })
			{
				// Captures the current loop's aceType and returns only the first match; the SID is
				// compared case-insensitively, so differing letter case still matches.
				T UsersEntry<T>(System.Collections.Generic.IEnumerable<T> rights) where T : SecurityRights
					=> rights.FirstOrDefault(r => string.Equals(r.AccountId, sid, StringComparison.OrdinalIgnoreCase) && r.AceType == aceType);
				var admRights = UsersEntry(hostSecurity.HostAdminRights);
				var setRights = UsersEntry(hostSecurity.HostSettingsRights);
				var svcRights = UsersEntry(hostSecurity.HostServiceRights);
				// Name, type and id come from the first non-null area in the order admin,
				// settings, service. Example: an account with an allow entry only in service and a
				// deny entry only in admin gives two rows, an allow row with admin and settings
				// null, and a deny row with only admin filled.
				SecurityRights any = (SecurityRights)admRights ?? (SecurityRights)setRights ?? svcRights;
				if (any != null)
				{
					result.Add(new ProxyRemoteHostSecurity
					{
						AccountName = any.AccountName,
						AccountType = any.AccountType,
						AccountId = any.AccountId,
						HostAdminRights = admRights,
						HostSettingsRights = setRights,
						HostServiceRights = svcRights
					});
				}
			}
			return result;
		}

		/// <summary>
		/// Builds a rights set with blank account fields from each area's maxAccess mask, treated
		/// as allow rights. Any failure, including a null area object, is rethrown as
		/// ProxySecurityException with an empty message and the original as inner exception.
		/// </summary>
		public ProxyRemoteHostSecurity GetRemoteHostPermission()
		{
			try
			{
				var secSettings = new ProxyRemoteHostSecurity
				{
					AccountName = string.Empty,
					AccountType = ProxyAccountType.Unknown,
					AccountId = string.Empty,
					HostAdminRights = this.m_HostSecurityParser.ParseHostAdminRights(string.Empty, string.Empty, this.m_HostSecurityParser.HostManager.GetAdminSecurity().maxAccess, AceType.AccessAllowed, string.Empty),
					HostSettingsRights = this.m_HostSecurityParser.ParseHostSettingsRights(string.Empty, string.Empty, this.m_HostSecurityParser.HostManager.GetSettingSecurity().maxAccess, AceType.AccessAllowed, string.Empty),
					HostServiceRights = this.m_HostSecurityParser.ParseHostServiceRights(string.Empty, string.Empty, this.m_HostSecurityParser.HostManager.GetServiceSecurity().maxAccess, AceType.AccessAllowed, string.Empty)
				};
				return secSettings;
			}
			catch (Exception ex)
			{
				throw new PrxException.ProxySecurityException(string.Empty, ex);
			}
		}

		/// <summary>
		/// An area is rewritten only when both its read and edit flags are set and at least one of
		/// its rows is Created, Changed or Deleted; otherwise the host's area is left untouched.
		/// </summary>
		public void SetRemoteHostSecurity(RemoteHostSecurity hstSec, bool readSvcSec, bool editSvcSec, bool readSetSec, bool editSetSec, bool readAdmSec, bool editAdmSec)
		{
			// The three Where/Count tests amount to a single check that some row has one of those
			// three states.
			if (readAdmSec && editAdmSec && (hstSec.HostAdminRights.Where(p => p.CurrentState == DataState.Created).Count() > 0 || hstSec.HostAdminRights.Where(p => p.CurrentState == DataState.Changed).Count() > 0 || hstSec.HostAdminRights.Where(p => p.CurrentState == DataState.Deleted).Count() > 0))

			{
				IProxySecurityDescriptor security = new ProxySecurityDescriptor
				{
					doesInherit = 0
				};
				IProxySecurityEntries entries = new ProxySecurityEntries();
				// Deleted rows are left out, so deleting an entry means omitting it from the
				// rebuilt set. Rows in any other state, including unchanged ones, are written
				// back.
				foreach (var right in hstSec.HostAdminRights.Where(p => p.CurrentState != DataState.Deleted))
				{
					// A row whose computed mask is not positive is skipped, so clearing every
					// right for an account removes its entry just as deleting it does.
					if (right.ComputedAccessMask > 0)
					{
						IProxyUserAccount user = new ProxyUserAccount()
						{
							accountID = right.AccountId,
							accountName = right.AccountName,
							accountType = (ProxySDKv10.ProxyAccountType)right.AccountType
						};
						// The last argument is 0 for an allow entry and 1 for any other AceType.
						entries.addItem(user, right.ComputedAccessMask, 0, 0, (right.AceType == AceType.AccessAllowed) ? (byte)0 : (byte)1);
					}
				}
				// The descriptor holds only the entries built above, so any host entry missing
				// from hstSec.HostAdminRights is absent after the assignment.
				security.securityEntries = entries;
				((IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetAdminSecurity()).security = security;
			}
			if (readSvcSec && editSvcSec && (hstSec.HostServiceRights.Where(p => p.CurrentState == DataState.Created).Count() > 0 || hstSec.HostServiceRights.Where(p => p.CurrentState == DataState.Changed).Count() > 0 || hstSec.HostServiceRights.Where(p => p.CurrentState == DataState.Deleted).Count() > 0))
			{
				// doesInherit is not set here, unlike the admin and TS users descriptors, so it
				// keeps whatever value a new ProxySecurityDescriptor starts with.
				IProxySecurityDescriptor security = new ProxySecurityDescriptor();
				IProxySecurityEntries entries = new ProxySecurityEntries();
				foreach (var right in hstSec.HostServiceRights.Where(p => p.CurrentState != DataState.Deleted))
				{
					if (right.ComputedAccessMask > 0)
					{
						IProxyUserAccount user = new ProxyUserAccount()
						{
							accountID = right.AccountId,
							accountName = right.AccountName,
							accountType = (ProxySDKv10.ProxyAccountType)right.AccountType
						};
						entries.addItem(user, right.ComputedAccessMask, 0, 0, (right.AceType == AceType.AccessAllowed) ? (byte)0 : (byte)1);
					}
				}
				// As with the admin area, the service entries are replaced by exactly the rows
				// kept above.
				security.securityEntries = entries;
				((IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetServiceSecurity()).security = security;
			}
			if (readSetSec && editSetSec && (hstSec.HostSettingsRights.Where(p => p.CurrentState == DataState.Created).Count() > 0 || hstSec.HostSettingsRights.Where(p => p.CurrentState == DataState.Changed).Count() > 0 || hstSec.HostSettingsRights.Where(p => p.CurrentState == DataState.Deleted).Count() > 0))
			{
				// Same rebuild as the service area; doesInherit is again left at its initial
				// value.
				IProxySecurityDescriptor security = new ProxySecurityDescriptor();
				IProxySecurityEntries entries = new ProxySecurityEntries();
				foreach (var right in hstSec.HostSettingsRights.Where(p => p.CurrentState != DataState.Deleted))
				{
					if (right.ComputedAccessMask > 0)
					{
						IProxyUserAccount user = new ProxyUserAccount()
						{
							accountID = right.AccountId,
							accountName = right.AccountName,
							accountType = (ProxySDKv10.ProxyAccountType)right.AccountType
						};
						entries.addItem(user, right.ComputedAccessMask, 0, 0, (right.AceType == AceType.AccessAllowed) ? (byte)0 : (byte)1);
					}
				}
				security.securityEntries = entries;
				((IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetSettingSecurity()).security = security;
			}
		}

		/// <summary>
		/// The authority list comes from the first readable area in the order admin, settings,
		/// service, TS users. With no read flag set, ProxyWebException "No Access" is thrown.
		/// </summary>
		public DomainInfoCollection GetSearchableDomains(out string currentDomain, bool readSvcSec, bool readSetSec, bool readAdmSec, bool readTSUSers)
		{
			var searchableDomains = new DomainInfoCollection();
			// Overwritten in every branch that does not throw.
			string[] authoritiesArr = new string[0];
			if (readAdmSec)
			{
				// GetAuthorities' result is cast to string[]; any other array type would throw
				// InvalidCastException.
				authoritiesArr = (string[])((IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetAdminSecurity()).GetAuthorities();
			}
			else if (readSetSec)
			{
				authoritiesArr = (string[])((IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetSettingSecurity()).GetAuthorities();
			}
			else if (readSvcSec)
			{
				authoritiesArr = (string[])((IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetServiceSecurity()).GetAuthorities();
			}
			else if (readTSUSers)
			{
				authoritiesArr = (string[])((IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetTSUsers()).GetAuthorities();
			}
			else
			{
				throw new PrxException.ProxyWebException(("No Access"));
			}

			// The first authority is reported as the current domain; an empty array makes this
			// index throw IndexOutOfRangeException.
			currentDomain = authoritiesArr[0];
			foreach (string authority in authoritiesArr)
			{
				searchableDomains.Add(new DomainInfo(authority));
			}
			return searchableDomains;
		}

		/// <summary>
		/// Searches through the first readable area of admin, settings and service; unlike
		/// GetSearchableDomains, the TS users list is not consulted. total is filled by the host
		/// call.
		/// </summary>
		public ProxyUserAccounts SearchRemoteHostUser(string domainName, string prefix, out int total, bool readSvcSec, bool readSetSec, bool readAdmSec)
		{
			if (readAdmSec)
			{
				return ((IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetAdminSecurity()).SearchAuthorityForUsers(domainName, prefix, 20, out total);
			}
			if (readSetSec)
			{
				return ((IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetSettingSecurity()).SearchAuthorityForUsers(domainName, prefix, 20, out total);
			}
			if (readSvcSec)
			{
				return ((IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetServiceSecurity()).SearchAuthorityForUsers(domainName, prefix, 20, out total);
			}
			throw new PrxException.ProxyWebException(("No Access"));
		}

		/// <summary>
		/// Same area choice and exception as SearchRemoteHostUser, but searches for groups.
		/// </summary>
		public ProxyUserAccounts SearchRemoteHostGroup(string domainName, string prefix, out int total, bool readSvcSec, bool readSetSec, bool readAdmSec)
		{
			if (readAdmSec)
			{
				return ((IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetAdminSecurity()).SearchAuthorityForGroups(domainName, prefix, 20, out total);
			}
			if (readSetSec)
			{
				return ((IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetSettingSecurity()).SearchAuthorityForGroups(domainName, prefix, 20, out total);
			}
			if (readSvcSec)
			{
				return ((IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetServiceSecurity()).SearchAuthorityForGroups(domainName, prefix, 20, out total);
			}
			throw new PrxException.ProxyWebException(("No Access"));
		}

		/// <summary>
		/// Reads the TS users list with no permission flag; a null security object throws
		/// ProxyException.
		/// </summary>
		public TSUsersSecurity GetTSUsersSecurity(string locale)
		{
			TSUsersSecurity tsusersSecurity = new TSUsersSecurity();
			TSUsersRightsCollection tsRights = new TSUsersRightsCollection();

			IProxySecurity_v9 tsSec = (IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetTSUsers();
			if (tsSec != null)
			{
				// One rights object per host entry, in host order.
				foreach (IProxySecurityEntry entry in tsSec.security.securityEntries)
				{
					tsRights.Add(this.m_HostSecurityParser.ParseTSUsersRights(entry, true, locale));
				}
			}
			else
			{
				throw new PrxException.ProxyException("Connect to Host may be broken");
			}

			tsusersSecurity.TSUsersRights = tsRights;
			return tsusersSecurity;
		}

		/// <summary>
		/// Mirrors GetRemoteHostPermission for the TS users list: blank account fields, rights from
		/// its maxAccess mask, failures wrapped in ProxySecurityException.
		/// </summary>
		public ProxyTSUsersSecurity GetTSUsersPermission()
		{
			try
			{
				var tsusersSecurity = new ProxyTSUsersSecurity
				{
					AccountName = string.Empty,
					AccountType = ProxyAccountType.Unknown,
					AccountId = string.Empty,
					TSUsersRights = this.m_HostSecurityParser.ParseTSUsersRights(string.Empty, string.Empty, this.m_HostSecurityParser.HostManager.GetTSUsers().maxAccess, AceType.AccessAllowed, string.Empty)
				};
				return tsusersSecurity;
			}
			catch (Exception ex)
			{
				throw new PrxException.ProxySecurityException(string.Empty, ex);
			}
		}

		public void SetTSUsersSecurity(TSUsersSecurity tsSec, bool readTSSec, bool editTSSec)
		{
			// Written only when both flags are set and some row is Created, Changed or Deleted.
			if (readTSSec && editTSSec && (tsSec.TSUsersRights.Where(p => p.CurrentState == DataState.Created).Count() > 0 || tsSec.TSUsersRights.Where(p => p.CurrentState == DataState.Changed).Count() > 0 || tsSec.TSUsersRights.Where(p => p.CurrentState == DataState.Deleted).Count() > 0))
			{
				IProxySecurityDescriptor security = new ProxySecurityDescriptor
				{
					doesInherit = 0
				};
				IProxySecurityEntries entries = new ProxySecurityEntries();
				// Deleted rows are dropped and all others kept, so unchanged rows must be present
				// in tsSec or they are lost.
				foreach (var right in tsSec.TSUsersRights.Where(p => p.CurrentState != DataState.Deleted))
				{
					if (right.ComputedAccessMask > 0)
					{
						// accountID and accountName are filled from AccountId and AccountName here.
						IProxyUserAccount user = new ProxyUserAccount()
						{
							accountID = right.AccountId,
							accountName = right.AccountName,
							accountType = (ProxySDKv10.ProxyAccountType)right.AccountType
						};
						// 0 marks an allow entry, 1 any other AceType; rows with a mask that is
						// not positive were skipped above.
						entries.addItem(user, right.ComputedAccessMask, 0, 0, (right.AceType == AceType.AccessAllowed) ? (byte)0 : (byte)1);
					}
				}
				// The TS users entries become exactly the set built above.
				security.securityEntries = entries;
				((IProxySecurity_v9)this.m_HostSecurityParser.HostManager.GetTSUsers()).security = security;
			}
		}

	}
}
