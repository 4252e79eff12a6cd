using System;
using System.Collections.Generic;
using Proxy.Entity.Security;
using Proxy.Interface.Log;
using Proxy.Log;
using Proxy.Entity.Web;

namespace Proxy.Security
{
    /// <summary>
    /// Manages the security for Proxy.
    /// The security for Proxy gives the user rights on Gateway,Resource Groups and Resources.
    /// Groups and Resources can be iether local or Active directory based.
    /// The user authentication is supported for both local and AD users.
    /// The access Rights are available as masks.
    /// The operations control is provided for the application at individual level.
    /// </summary>
    public sealed class ProxySecurityManager
    {
        #region Members

        /// <summary>
        /// Holds the security helper object
        /// </summary>
        private ProxySecurityHelper m_SecurityHelper;

        /// <summary>
        /// Provides the logging functionality for the security manager.
        /// </summary>
        private ISymeVio m_SymeVio;

        /// <summary>
        /// provides parsing functionality for the security manager
        /// </summary>
        private ProxySecurityParser m_SecurityParser;

        #endregion

        #region properties

        /// <summary>
        /// Gets an instance of the collection of proxy rights.
        /// </summary>
        public Dictionary<string, Dictionary<int, string>> ProxyRightsList
        {
            get
            {
                // This returns the parser's own dictionary object, not a copy. Changes made
                // through it are seen by every later parse and permission-text lookup.
                return this.m_SecurityParser.ProxyRightsList;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ProxySecurityManager" /> class. 
        /// Creates an instance of the Proxy Security Manager object.
        /// </summary>
        /// <param name="rightsList">The Proxy rights list for backup.</param>
        public ProxySecurityManager(Dictionary<string, Dictionary<int, string>> rightsList)
        {
            this.m_SymeVio = LogManager.SymeVio;
            // The parser is created before the helper because the helper is built from it, so both
            // work over the same rights dictionary.
            this.m_SymeVio.WriteInfo("Begin Proxy Security Manager object.");     
            // The dictionary is stored as passed. Each rights lookup below indexes it by key, so
            // every key later asked for must already be present in it.
            this.m_SecurityParser = new ProxySecurityParser(rightsList);
            this.m_SecurityHelper = new ProxySecurityHelper(this.m_SecurityParser);                       
            this.m_SymeVio.WriteInfo("End Proxy Security Manager object.");     
        }

        #region public methods

        #region General

        /// <summary>
        /// Determines whether the specified mask flags is in the accessmask or not.
        /// </summary>
        /// <param name="enumMask">The mask to be checked.</param>
        /// <param name="accessMask">The accessmask that needs to be insepected.</param>
        /// <returns>True. Indicates that the particuler flags exists in the given accessmask.
        /// False indicates that the flags does not exist.
        /// </returns>
        public bool CheckPermission(int enumMask, int accessMask)
        {
            // True only when every bit of enumMask is set in accessMask; extra bits in accessMask
            // do not matter. For example, enumMask 6 with accessMask 7 gives 7 & 6 = 6, so true;
            // with accessMask 5 it gives 4, so false. An enumMask of 0 is always true.
            return (accessMask & enumMask) == enumMask;
        }

        #endregion

        #region Gateway

        /// <summary>
        /// Gets a collcetion of gateway security entities when provided with paging parameters.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="rowsPerPage">Number of rows/entities per page.</param>
        /// <param name="sortExpression">Sort space seperated sortexpression term list.</param>
        /// <param name="identityId">The security identity to selec the specific permission, if required.</param>
        /// <param name="accountId">The account Id.</param>
        /// <param name="parseAccessMask">Boleean indicating the access mask should be parsed</param>
        /// <param name="locale">Locazile string.</param>
        /// <param name="totalCount">The total count of items prresnt for the give search parameters.</param>
        /// <returns>
        /// Collection of proxy gateway security entities.
        /// </returns>
        public ProxyGatewaySecurityCollection GetGatewaySecurity(int pageNumber, int rowsPerPage, 
            string sortExpression, int? identityId, string accountId, bool parseAccessMask, string locale,
            out int totalCount)
        {
            // Paging, sorting and the total count are all handled by the helper; this only
            // forwards the arguments unchanged.
            return this.m_SecurityHelper.GetGatewaySecurity(pageNumber, 
                rowsPerPage, sortExpression, identityId, accountId, parseAccessMask, locale, out totalCount);
        }

        /// <summary>
        /// Gets the collection of security entries in Users or Groups that have edit permission. 
        /// </summary>
        /// <param name="editPermMask">The prxy gateway operational edit security entity. usually MAnageEditPermissionOnUsers. the hostkey for localidentity</param>
        /// <param name="locale">The Proxy locale string.</param>
        /// <returns>Returns the collection of proxy gateway security entity.</returns>
        public ProxyGatewaySecurityCollection GetGatewaySecurityWithEditPermOnly(int editPermMask, string locale)
        {
            // Only forwards to the helper; editPermMask is passed through as given.
            return this.m_SecurityHelper.GetGatewaySecurityWithEditPermOnly(editPermMask, locale);
        }

        /// <summary>
        /// Gets the permission for the asked user.
        /// </summary>
        /// <param name="accountName">Account name of the user asking for permission.</param>
        /// <param name="accountId">The account Id</param>
        /// <param name="userCategory">The user category.</param>
        /// <param name="tokenId">The identifier of the token to which the users security context is to be tested.</param>
        /// <param name="identityId">Idnetity Id.</param>
        /// <returns>A proxy gateway security entity with all the accessmasks.</returns>
        public GatewayAccessPermission GetGatewayPermission(string accountName, string accountId, int userCategory, int? tokenId, int identityId)
        {
            // Forwards to the helper; tokenId may be null and is passed on unchanged.
            return this.m_SecurityHelper.GetGatewayPermission(accountName, accountId, userCategory, tokenId, identityId);
        }

        /// <summary>
        /// Sets the proxy gateway security.
        /// </summary>
        /// <param name="gwySecurity">The gateway security.</param>
        /// <param name="editDataSecurity">Boleean indicating the data security must be edited.</param>
        /// <param name="editSettingSecurity">Boleean indicating the setting security must be edited.</param>
        /// <param name="editOperationSecurity">Boleean indicating the operation security must be edited.</param>
        public void SetGatewaySecurity(ProxyGatewaySecurity gwySecurity, bool editDataSecurity, bool editSettingSecurity, bool editOperationSecurity)
        {
            // The three flags choose which of the data, setting and operation parts the helper
            // writes.
            this.m_SecurityHelper.SetGatewaySecurity(gwySecurity, editDataSecurity, editSettingSecurity, editOperationSecurity);
        }

        /// <summary>
        /// Removes all the ace in the gateway security routine based on the security identity
        /// </summary>
        /// <param name="identityId">The security identity.</param>
        /// <param name="editDataSecurity">Boleean indicating the data security must be edited.</param>
        /// <param name="editSettingSecurity">Boleean indicating the setting security must be edited.</param>
        /// <param name="editOperationSecurity">Boleean indicating the operation security must be edited.</param>
        public void RemoveGatewaySecurity(int identityId, bool editDataSecurity, bool editSettingSecurity, bool editOperationSecurity)
        {
            // The same three flags decide which parts the helper removes for this identity.
            this.m_SecurityHelper.RemoveGatewaySecurity(identityId, editDataSecurity, editSettingSecurity, editOperationSecurity);
        }

        #endregion

        #region Group

        /// <summary>
        /// Gets the resource group security applicable for a group.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="rowsPerPage">Rows per page.</param>
        /// <param name="sortExpression">Space seperated sort terms.</param>
        /// <param name="groupId">The resource group identity.</param> 
        /// <param name="locale">Proxy locale string.</param>
        /// <param name="totalCount">Total rows/entities applicable for the resource group.</param>
        /// <returns>Returns the group security entity.</returns>
        public GroupSecurity GetGroupSecurity(int pageNumber, int rowsPerPage, 
            string sortExpression, Guid groupId, string locale,
            out int totalCount)
        {
            // Forwards the resource group query to the helper with the paging and sort arguments
            // unchanged.
            return this.m_SecurityHelper.GetGroupSecurity(pageNumber, rowsPerPage, sortExpression, groupId, locale, out totalCount);       
        }

        /// <summary>
        /// Gets the group security applicable for a user when asked with paging parameters.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="rowsPerPage">Rows per page.</param>
        /// <param name="sortExpression">Space seperated sort terms.</param>
        /// <param name="identityId">The identity id.</param>
        /// <param name="isInherited">Optional boleean indicating whether only the inherited security needs to be returned or not.</param>
        /// <param name="locale">Proxy locale string.</param>
        /// <param name="totalCount">Total rows/entities applicable for the user.</param>
        /// <returns>Returns the group security.</returns>
        public ProxyGroupSecurityCollection GetGroupSecurityForUser(int pageNumber, int rowsPerPage, 
            string sortExpression, int identityId, bool? isInherited, string locale,
            out int totalCount)
        {
            // A null isInherited is passed through as is, so the helper decides what no filter
            // means.
            return this.m_SecurityHelper.GetGroupSecurityForUser(pageNumber, rowsPerPage, 
                sortExpression, identityId, isInherited, locale, out totalCount);
        }

        /// <summary>
        /// Gets the permission for the asked user at the group level.
        /// </summary>
        /// <param name="groupId">Id of the group asking for permission.</param>
        /// <param name="accountName">Account name of the user/group asking for permission.</param>
        /// <param name="accountId">The account Id</param>
        /// <param name="userCategory">The user category.</param>
        /// <param name="tokenId">The identifier of the token to which the users security context is to be tested.</param>
        /// <param name="identityId">Idnetity Id.</param>
        /// <param name="accountAuthority">The identity store of the group.</param>
        /// <returns>A Proxy Group security entity with all the group level access masks exposed.</returns>
        public ProxyGroupSecurity GetGroupPermissionForUser(Guid groupId, string accountName, string accountId, int userCategory, 
            int? tokenId, int identityId, string accountAuthority)
        {
            // Forwards to the helper; unlike the host overload below, groupId is already a Guid
            // and needs no parsing here.
            return this.m_SecurityHelper.GetGroupPermissionForUser(groupId, accountName, accountId, userCategory, 
                tokenId, identityId, accountAuthority);
        }

        /// <summary>
        /// Sets the proxy resource group secuirty.
        /// </summary>
        /// <param name="grpSecurity">The group security.</param>
        /// <param name="groupId">The group identity.</param>
        /// <param name="inheritPermissions">indication whether to inherit permissions.</param>
        /// <param name="editGroupSecurity">indication whether to set the group security.</param> 
        /// <param name="editHostSecurity">indication whether to set the child host security.</param>
        /// <param name="editSessionSecurity">indication whether to set the child session security.</param>        
        public void SetGroupSecurity(GroupSecurity grpSecurity, Guid groupId, bool inheritPermissions,
            bool editGroupSecurity, bool editHostSecurity, bool editSessionSecurity)
        {
            // The edit flags choose whether the group, its child hosts or its child sessions are
            // written.
            this.m_SecurityHelper.SetGroupSecurity(grpSecurity, groupId, inheritPermissions, editGroupSecurity, editHostSecurity, editSessionSecurity);
        }

        #endregion

        #region Host

        /// <summary>
        /// Gets the Host security applicable for a user when asked with paging parameters.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="rowsPerPage">Rows per page.</param>
        /// <param name="sortExpression">Space seperated sort terms.</param>
        /// <param name="identityId">The identity id.</param>
        /// <param name="isInherited">Optional boleean indicating whether only the inherited security needs to be returned or not.</param>
        /// <param name="locale">Proxy locale string.</param>
        /// <param name="totalCount">Total rows/entities applicable for the user.</param>
        /// <returns>Returns the Host security.</returns>
        public ProxyHostSecurityCollection GetHostSecurityForUser(int pageNumber, int rowsPerPage,
            string sortExpression, int identityId, bool? isInherited, string locale, out int totalCount)
        {
            // Forwards the per-user host query to the helper, with isInherited passed through even
            // when null.
            return this.m_SecurityHelper.GetHostSecurityForUser(pageNumber, rowsPerPage, 
                sortExpression, identityId, isInherited, locale, out totalCount);
        }

        /// <summary>
        /// Gets the host security applicable for a host when asked with paging parameters.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="rowsPerPage">Number of rows per entity spage.</param>
        /// <param name="sortExpression">Space seperated sort terms.</param>
        /// <param name="hostId">The host identity.</param>
        /// <param name="locale">Proxy locale string.</param>
        /// <param name="totalCount">Total rows/entities applicable for the host.</param>
        /// <returns>Returns the host security entity.</returns>
        public HostSecurity GetHostSecurity(int pageNumber, int rowsPerPage, 
            string sortExpression, Guid hostId, string locale,
            out int totalCount)
        {
            // This overload takes the host id directly, while the next one takes a string key.
            return this.m_SecurityHelper.GetHostSecurity(pageNumber, rowsPerPage, sortExpression, hostId, locale, out totalCount);
        }

        /// <summary>
        /// Gets the host security applicable for a host when asked with paging parameters.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="rowsPerPage">Number of rows per entity spage.</param>
        /// <param name="sortExpression">Space seperated sort terms.</param>
        /// <param name="hostKey">The has key , hWks$hostid </param>
        /// <param name="locale">Proxy locale string.</param>
        /// <param name="totalCount">Total rows/entities applicable for the host.</param>
        /// <returns>Returns the host security entity.</returns>
        public HostSecurity GetHostSecurity(int pageNumber, int rowsPerPage,
            string sortExpression, string hostKey, string locale,
            out int totalCount)
        {
            // The first two characters of hostKey are dropped and the rest must be a Guid string.
            // A null key throws NullReferenceException, a key shorter than two characters throws
            // ArgumentOutOfRangeException, and a remainder that is not a Guid throws
            // FormatException, all before the helper is called.
            return this.m_SecurityHelper.GetHostSecurity(pageNumber, rowsPerPage, sortExpression, Guid.Parse(hostKey.Substring(2)), locale, out totalCount);
        }

        /// <summary>
        /// Gets the permission for the asked user at the Host level.
        /// </summary>
        /// <param name="hostKey">Key of the host asking for permission.</param>
        /// <param name="accountName">Account name of the user/host asking for permission.</param>
        /// <param name="accountId">The account Id</param>
        /// <param name="userCategory">The user category.</param>
        /// <param name="tokenId">The identifier of the token to which the users security context is to be tested.</param>
        /// <param name="identityId">Idnetity Id.</param>
        /// <param name="accountAuthority">The identity store of the Host.</param>
        /// <returns>A Proxy Host security entity with all the Host level access masks exposed.</returns>
        public ProxyHostSecurity GetHostPermissionForUser(string hostKey, string accountName, string accountId, int userCategory, 
            int? tokenId, int identityId, string accountAuthority)
        {
            // Uses the same two-character-prefix rule as GetHostSecurity with a string key, so a
            // malformed hostKey throws here and the helper is never reached.
            return this.m_SecurityHelper.GetHostPermissionForUser(Guid.Parse(hostKey.Substring(2)), accountName, accountId, userCategory, 
                tokenId, identityId, accountAuthority);
        }

        /// <summary>
        /// Sets the Proxy Host secuirty.
        /// </summary>
        /// <param name="hostSecurity">The host security.</param>
        /// <param name="hostId">The host identity.</param>
        /// <param name="inheritPermissions">indication whether to inherit permissions.</param>
        /// <param name="editHostSecurity">indication whether to set the host security.</param> 
        /// <param name="editSessionSecurity">indication whether to set the child session security.</param>        
        public void SetHostSecurity(HostSecurity hostSecurity, Guid hostId, bool inheritPermissions,
            bool editHostSecurity, bool editSessionSecurity)
        {
            // The flags choose whether the host itself, its child sessions, or both are written.
            this.m_SecurityHelper.SetHostSecurity(hostSecurity, hostId, inheritPermissions, editHostSecurity, editSessionSecurity);
        }

        #endregion

        #region Misc

        /// <summary>
        /// Constructs a proxy access right collcetion when given a access right key
        /// </summary>
        /// <param name="lookupkey">A lookup key by which the right descriptions are made available.</param>
        /// <param name="locale">The locale in which the descriptions are needed.</param>
        /// <returns>
        /// The proxy parsed access rights.
        /// </returns>
        public AccessRightCollecton ParseAccessRights(string lookupkey, string locale)
        {
            // Every right under lookupkey is returned unselected; an unknown key throws
            // KeyNotFoundException from the parser.
            return this.m_SecurityParser.ParseAccessRights(lookupkey, locale);
        }

        /// <summary>
        /// Parses the access rights when on needs a straight forward parsing of the access rights.
        /// This method should be used for parsing general rights, which have specific rights as dependent masks.
        /// </summary>
        /// <param name="lookupKey">The lookup key.</param>
        /// <param name="lookupSpckey">The lookup speckey.</param>
        /// <param name="locale">The locale.</param>
        /// <returns>An access right collcetion containing all the rights and their associated dependent rights.</returns>
        public AccessRightCollecton ParseAccessRights(string lookupKey, string lookupSpckey, string locale)
        {
            // Each general right gets as dependents every specific right whose bits it fully
            // contains. Nothing is marked selected.
            return this.m_SecurityParser.ParseAccessRights(lookupKey, lookupSpckey, locale);
        }

        /// <summary>
        /// Parses the access rights when on needs a selected parsing of the access rights and its dependent rights.
        /// This method should be used for parsing general rights and the specific rights, when the permissions needs to be visibly checked.
        /// </summary>
        /// <param name="lookupkey">The lookup key.</param>
        /// <param name="acccessMask">The access mask to be checked for.</param>
        /// <param name="specificKey">The specific key.</param>
        /// <param name="locale">The locale.</param>
        /// <returns>An access right collcetion containing all the rights and their associated dependent rights with checked where needed.</returns>
        public AccessRightCollecton ParseAccessRights(string lookupkey, int acccessMask, string specificKey, string locale)
        {
            // Rights are marked selected against acccessMask. A null or empty specificKey gives no
            // dependent lists at all.
            return this.m_SecurityParser.ParseAccessRights(lookupkey, acccessMask, specificKey, locale);
        }

        /// <summary>
        /// Gets the permission text associated for a given access mask and rights type.
        /// Rights type spans Live,Recorder,Admin types at each level of Gateway,group,host and session.
        /// </summary>
        /// <param name="accessMask">The access mask.</param>
        /// <param name="rightType">Type of the right.</param>
        /// <param name="locale">The locale.</param>
        /// <returns>The text represnetation for the right.</returns>
        public string GetPermissionText(int accessMask, string rightType, string locale)
        {
            // Returns null for a zero mask; otherwise it returns the matching text, or the
            // localized special permission text when no exact match is found.
            return this.m_SecurityParser.GetPermissionText(accessMask, rightType, locale);
        }
        #endregion

        #endregion
    }
}
