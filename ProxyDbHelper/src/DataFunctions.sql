-- The data model's stored procedures as PostgreSQL functions (same names; the data layer calls
-- them by position) and the tables they read. Run by DatabaseInstaller after Schema.sql, for both
-- install and upgrade: every statement leaves what is already there in place.
-- Paged functions take a 1-based page number (0 or less reads as 1; no row count means all rows)
-- and give the total count on every row; a sort expression is "Column [ASC|DESC]" over the named
-- columns only, anything else sorts by the first of them.

CREATE TABLE IF NOT EXISTS PrxAccount (
    IdentityId serial PRIMARY KEY,
    AccountName text NOT NULL DEFAULT '',
    AccountId text NOT NULL DEFAULT '',
    AccountAuthority text NOT NULL DEFAULT '',
    AccountType smallint NOT NULL DEFAULT 0,
    Category smallint,
    IsEnabled boolean NOT NULL DEFAULT true,
    LastLogin timestamp,
    EmailAddress text,
    DisplayName text,
    WorkstationId uuid
);

CREATE TABLE IF NOT EXISTS PrxAccountGroup (
    IdentityId integer NOT NULL,
    GroupId uuid NOT NULL,
    PRIMARY KEY (IdentityId, GroupId)
);

-- A token is the set of account ids (SIDs) one login carries.
CREATE TABLE IF NOT EXISTS PrxToken (
    TokenId serial PRIMARY KEY,
    TokenSidList text NOT NULL UNIQUE
);

-- One access control entry. RightTypeId is ProxySecurityType: 1-3 gateway data, settings and
-- operations (no context), 4-6 a group's groups, hosts and sessions, 7-8 a host's host and
-- sessions. Propagation 1 carries a group entry down to sub-groups and their hosts.
CREATE TABLE IF NOT EXISTS PrxSecurity (
    IdentityId integer NOT NULL,
    RightTypeId smallint NOT NULL,
    ContextId uuid NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
    AccessMask integer NOT NULL,
    Propagation smallint NOT NULL DEFAULT 0,
    ImportFlag smallint,
    PRIMARY KEY (IdentityId, RightTypeId, ContextId)
);

CREATE TABLE IF NOT EXISTS PrxGroup (
    GroupId uuid PRIMARY KEY,
    ParentGroupId uuid,
    GroupName text NOT NULL,
    GroupDescription text NOT NULL DEFAULT '',
    GroupType bigint NOT NULL DEFAULT 0,
    InheritPermissions boolean NOT NULL DEFAULT true
);

CREATE TABLE IF NOT EXISTS PrxGroupMember (
    GroupId uuid NOT NULL,
    HostId uuid NOT NULL,
    PRIMARY KEY (GroupId, HostId)
);

CREATE TABLE IF NOT EXISTS PrxWorkstation (
    WorkstationId uuid PRIMARY KEY,
    HostType smallint NOT NULL DEFAULT 1,
    LastConnect timestamp NOT NULL DEFAULT '1899-12-30',
    LastStatus bigint NOT NULL DEFAULT 0,
    LastUpdate timestamp NOT NULL DEFAULT '1899-12-30',
    StationName text NOT NULL DEFAULT '',
    MachineName text NOT NULL DEFAULT '',
    DNSName text,
    IpAddress text NOT NULL DEFAULT '',
    LastKnownIpAddress text NOT NULL DEFAULT '',
    Protocol text NOT NULL DEFAULT '',
    SerialNumber text NOT NULL DEFAULT '',
    HostCRC integer NOT NULL DEFAULT 0,
    HostVersion text NOT NULL DEFAULT '',
    OperatingSystem text,
    MacAddress text,
    HostCaps integer NOT NULL DEFAULT 0,
    SharedSecret text,
    GpxFlags integer NOT NULL DEFAULT 0,
    TrialExp integer,
    SessionId integer,
    IsKnownGateway boolean NOT NULL DEFAULT false,
    IsManaged boolean NOT NULL DEFAULT false,
    IsRunning boolean NOT NULL DEFAULT false,
    IsSharedSecret boolean NOT NULL DEFAULT false,
    Transience integer NOT NULL DEFAULT 0,
    TransientRecordingId text,
    TSClientIpAddress text,
    TSClientName text,
    ExtensionTags bytea,
    LastStatusIsControlConnection boolean NOT NULL DEFAULT false,
    LoggedInUser text,
    CertError bytea,
    EffectiveSecurityId uuid,
    InheritPermissions boolean NOT NULL DEFAULT true,
    UserName text,
    UserDomain text
);

CREATE TABLE IF NOT EXISTS PrxHostedSubscription (
    SubscriptionName text PRIMARY KEY,
    ConcurrentUserLimit integer NOT NULL DEFAULT 0,
    ManagedHostLimit integer NOT NULL DEFAULT 0,
    Logo bytea
);

CREATE TABLE IF NOT EXISTS PrxTriggerRule (
    RuleId uuid PRIMARY KEY,
    IsEnabled boolean NOT NULL,
    GatewayCollection integer NOT NULL,
    EventFlags integer NOT NULL,
    ActionName text NOT NULL
);

CREATE TABLE IF NOT EXISTS PrxTriggerParam (
    RuleId uuid NOT NULL,
    ParamType text NOT NULL,
    ParamName text NOT NULL,
    ParamValue text NOT NULL DEFAULT '',
    PRIMARY KEY (RuleId, ParamType, ParamName)
);

CREATE TABLE IF NOT EXISTS PrxSession (
    SessionId uuid PRIMARY KEY,
    WorkstationId uuid NOT NULL,
    GatewayId uuid,
    WorkstationUser text NOT NULL DEFAULT '',
    StartedBy text NOT NULL DEFAULT '',
    StartedByAuthority text NOT NULL DEFAULT '',
    StartTime timestamp NOT NULL,
    RecordingFile text NOT NULL DEFAULT '',
    Duration numeric NOT NULL DEFAULT 0,
    SizeBytes bigint NOT NULL DEFAULT 0,
    ExtensionTag text,
    FileTypeVersion bigint NOT NULL DEFAULT 0,
    MaxExtentsHeight integer NOT NULL DEFAULT 0,
    MaxExtentsWidth integer NOT NULL DEFAULT 0,
    DisplayMode integer NOT NULL DEFAULT 0
);

-- Audit: one row per event, connection, recording and licence event.
CREATE TABLE IF NOT EXISTS PrxEventData (
    EventId uuid PRIMARY KEY,
    ClientWksId text NOT NULL DEFAULT '',
    ClientAppId text NOT NULL DEFAULT '',
    ClientAddress text NOT NULL DEFAULT '',
    ClientUser text NOT NULL DEFAULT '',
    ClientUserAuthority text NOT NULL DEFAULT '',
    ProcessId uuid NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
    StartTime timestamp NOT NULL,
    ConnectTime timestamp NOT NULL,
    EndTime timestamp,
    Duration bigint NOT NULL DEFAULT 0,
    MasterUser text NOT NULL DEFAULT '',
    ConnectionStatus smallint NOT NULL DEFAULT 0,
    EventType smallint NOT NULL DEFAULT 0,
    StationName text NOT NULL DEFAULT '',
    HostId uuid NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
    MachineName text NOT NULL DEFAULT '',
    Protocol text NOT NULL DEFAULT '',
    Port text NOT NULL DEFAULT '',
    HostIpAddress text NOT NULL DEFAULT '',
    UserCategory integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS PrxConnectionData (
    ConnectionId serial PRIMARY KEY,
    ClientWksId text NOT NULL DEFAULT '',
    ClientAppId text NOT NULL DEFAULT '',
    ClientAddress text NOT NULL DEFAULT '',
    ClientUser text NOT NULL DEFAULT '',
    ClientUserAuthority text NOT NULL DEFAULT '',
    BeginTime timestamp NOT NULL,
    AuthTime timestamp,
    EndTime timestamp,
    ConnectionStatus boolean NOT NULL DEFAULT false,
    ApplicationName text NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS PrxRecordingEvent (
    RecordingId bigserial PRIMARY KEY,
    RecordingDetailId bigint NOT NULL DEFAULT 0,
    RecordingFile text NOT NULL DEFAULT '',
    FileExtension text NOT NULL DEFAULT '',
    StationName text NOT NULL DEFAULT '',
    MachineName text NOT NULL DEFAULT '',
    Protocol text NOT NULL DEFAULT '',
    HostIpAddress text NOT NULL DEFAULT '',
    ClientAddress text NOT NULL DEFAULT '',
    ClientUser text NOT NULL DEFAULT '',
    ClientUserAuthority text NOT NULL DEFAULT '',
    EventId integer NOT NULL DEFAULT 0,
    AuditTime timestamp NOT NULL,
    SessionId text NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS PrxLicenseEvent (
    LicenseEventId bigserial PRIMARY KEY,
    GatewayId uuid NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
    ProcessId uuid,
    LicenseExceedTime timestamp NOT NULL,
    EventId integer NOT NULL DEFAULT 0,
    ClientWksId text NOT NULL DEFAULT '',
    ClientAppId text NOT NULL DEFAULT '',
    ClientAddress text NOT NULL DEFAULT '',
    ClientUser text NOT NULL DEFAULT '',
    ClientUserAuthority text NOT NULL DEFAULT '',
    TargetType text NOT NULL DEFAULT '',
    MiscInfo text NOT NULL DEFAULT '',
    MiscMessage text NOT NULL DEFAULT '',
    UserCategory integer,
    MaxLicenseCount integer,
    StationName text NOT NULL DEFAULT '',
    WorkStationId text NOT NULL DEFAULT ''
);

-- Sorting and paging helpers.
CREATE OR REPLACE FUNCTION prx_orderby(sortexpression text, allowed text[]) RETURNS text AS $$
DECLARE
    col text := lower(split_part(btrim(coalesce(sortexpression, '')), ' ', 1));
    dir text := upper(split_part(btrim(coalesce(sortexpression, '')), ' ', 2));
BEGIN
    IF NOT (col = ANY (allowed)) THEN
        col := allowed[1];
    END IF;
    RETURN format('%I %s', col, CASE WHEN dir = 'DESC' THEN 'DESC' ELSE 'ASC' END);
END $$ LANGUAGE plpgsql IMMUTABLE;

-- The query over an inner query: its rows sorted, with the total count (TotalCount unless named),
-- limited by $1 and offset by $2.
CREATE OR REPLACE FUNCTION prx_paged(inner_query text, sortexpression text, allowed text[], countname text DEFAULT 'totalcount')
RETURNS text AS $$
    SELECT format('SELECT q.*, (count(*) OVER ())::integer AS %I FROM (%s) q ORDER BY %s LIMIT $1 OFFSET $2',
                  countname, inner_query, prx_orderby(sortexpression, allowed));
$$ LANGUAGE sql IMMUTABLE;

CREATE OR REPLACE FUNCTION prx_limit(rowsperpage integer) RETURNS bigint AS $$
    SELECT CASE WHEN rowsperpage > 0 THEN rowsperpage END::bigint;
$$ LANGUAGE sql IMMUTABLE;

CREATE OR REPLACE FUNCTION prx_offset(pagenumber integer, rowsperpage integer) RETURNS bigint AS $$
    SELECT CASE WHEN rowsperpage > 0 THEN (greatest(coalesce(pagenumber, 1), 1) - 1)::bigint * rowsperpage ELSE 0 END;
$$ LANGUAGE sql IMMUTABLE;

-- A comma-separated list as its trimmed, non-empty items.
CREATE OR REPLACE FUNCTION prx_list(list text) RETURNS SETOF text AS $$
    SELECT btrim(item) FROM unnest(string_to_array(coalesce(list, ''), ',')) AS item WHERE btrim(item) <> '';
$$ LANGUAGE sql IMMUTABLE;

-- Live state the gateway keeps: hosts, masters (controlling users), clients, host connections,
-- recordings and licensed concurrent users.
CREATE TABLE IF NOT EXISTS PrxActiveHost (
    Id uuid PRIMARY KEY,
    GatewayId uuid NOT NULL,
    HostKey text NOT NULL,
    EncryptionDescription text NOT NULL DEFAULT '',
    IpAddress text NOT NULL DEFAULT '',
    Protocol text NOT NULL DEFAULT '',
    Port integer,
    IsEncrypted boolean NOT NULL DEFAULT false,
    InputControlId uuid NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
    EnumService smallint NOT NULL DEFAULT 0,
    StartTime timestamp NOT NULL
);

CREATE TABLE IF NOT EXISTS PrxActiveMaster (
    Id uuid PRIMARY KEY,
    GatewayId uuid NOT NULL,
    ProcessId uuid NOT NULL,
    ApplicationName text NOT NULL DEFAULT '',
    MasterId bigint NOT NULL DEFAULT 0,
    HostKey text NOT NULL,
    MasterKey text NOT NULL DEFAULT '',
    EncryptionDescription text NOT NULL DEFAULT '',
    MasterUser text NOT NULL DEFAULT '',
    IpAddress text NOT NULL DEFAULT '',
    MachineName text NOT NULL DEFAULT '',
    AuthenticatedUser text NOT NULL DEFAULT '',
    Protocol text NOT NULL DEFAULT '',
    Port integer,
    IsEncrypted boolean NOT NULL DEFAULT false,
    HasInputControl boolean NOT NULL DEFAULT false,
    EnumService smallint NOT NULL DEFAULT 0,
    RC boolean NOT NULL DEFAULT false,
    CL boolean NOT NULL DEFAULT false,
    FT boolean NOT NULL DEFAULT false,
    RP boolean NOT NULL DEFAULT false,
    AD boolean NOT NULL DEFAULT false,
    CH boolean NOT NULL DEFAULT false,
    StartTime timestamp NOT NULL,
    UserCategory integer,
    SessionKey text NOT NULL DEFAULT '',
    AuthPackageName text NOT NULL DEFAULT '',
    IdentityId integer NOT NULL DEFAULT 0,
    ConcurrentId uuid
);

CREATE TABLE IF NOT EXISTS PrxActiveHostConnection (
    Id uuid PRIMARY KEY,
    GatewayId uuid NOT NULL,
    WorkstationId uuid NOT NULL,
    HostName text NOT NULL DEFAULT '',
    EncryptionDescription text NOT NULL DEFAULT '',
    IpAddress text NOT NULL DEFAULT '',
    Protocol text NOT NULL DEFAULT '',
    Port integer,
    IsEncrypted boolean NOT NULL DEFAULT false,
    IsControlConnection boolean NOT NULL DEFAULT false,
    IsConnected boolean NOT NULL DEFAULT true,
    IsInbound boolean NOT NULL DEFAULT true,
    HostStatus bigint NOT NULL DEFAULT 0,
    StartTime timestamp NOT NULL
);

CREATE TABLE IF NOT EXISTS PrxActiveRecording (
    Id uuid PRIMARY KEY,
    GatewayId uuid NOT NULL,
    ProcessId uuid NOT NULL,
    HostKey text NOT NULL DEFAULT '',
    WorkstationId uuid NOT NULL,
    WorkstationUser text NOT NULL DEFAULT '',
    SessionKey uuid,
    SessionBased boolean NOT NULL DEFAULT false,
    RecordingFile text NOT NULL DEFAULT '',
    StartTime timestamp NOT NULL,
    RelativeStopTime numeric NOT NULL DEFAULT 0,
    RecordingStatus integer NOT NULL DEFAULT 0,
    StartedBy text NOT NULL DEFAULT '',
    ClientIpAddress text NOT NULL DEFAULT '',
    ApplicationName text NOT NULL DEFAULT '',
    ExtensionTag text,
    IdentityId integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS PrxActiveClient (
    Id uuid PRIMARY KEY,
    GatewayId uuid NOT NULL,
    ProcessId uuid NOT NULL,
    ApplicationName text NOT NULL DEFAULT '',
    ClientKey text NOT NULL DEFAULT '',
    TargetKey text NOT NULL DEFAULT '',
    ClientName text NOT NULL DEFAULT '',
    ClientTarget text NOT NULL DEFAULT '',
    EncryptionDescription text NOT NULL DEFAULT '',
    ClientUser text NOT NULL DEFAULT '',
    IpAddress text NOT NULL DEFAULT '',
    MachineName text NOT NULL DEFAULT '',
    AuthenticatedUser text NOT NULL DEFAULT '',
    AuthenticationMethod text NOT NULL DEFAULT '',
    Protocol text NOT NULL DEFAULT '',
    Port integer,
    IsEncrypted boolean NOT NULL DEFAULT false,
    RC boolean NOT NULL DEFAULT false,
    CL boolean NOT NULL DEFAULT false,
    FT boolean NOT NULL DEFAULT false,
    RP boolean NOT NULL DEFAULT false,
    AD boolean NOT NULL DEFAULT false,
    CH boolean NOT NULL DEFAULT false,
    IE boolean NOT NULL DEFAULT false,
    IC boolean NOT NULL DEFAULT false,
    IRP boolean NOT NULL DEFAULT false,
    RecStartTime timestamp,
    StartTime timestamp NOT NULL,
    UserCategory integer NOT NULL DEFAULT 0,
    IdentityId integer NOT NULL DEFAULT 0,
    ConcurrentId uuid
);

-- A licensed user: each client and master connection of the user names its ConcurrentId.
CREATE TABLE IF NOT EXISTS PrxConcurrentUser (
    ConcurrentId uuid PRIMARY KEY,
    GatewayId uuid NOT NULL,
    IpAddress text NOT NULL DEFAULT '',
    AuthenticatedUser text NOT NULL DEFAULT '',
    UserCategory integer NOT NULL DEFAULT 0,
    LicenseCount integer NOT NULL DEFAULT 1,
    StartTime timestamp NOT NULL,
    WorkstationId uuid,
    TokenId integer NOT NULL DEFAULT 0,
    IdentityId integer NOT NULL DEFAULT 0
);

-- ---------------------------------------------------------------------------------------------
-- Accounts, tokens and user categories
-- ---------------------------------------------------------------------------------------------

-- The identities a token stands for: the accounts whose AccountId is in its SID list.
CREATE OR REPLACE FUNCTION prx_token_identities(ptokenid integer) RETURNS SETOF integer AS $$
    SELECT a.IdentityId FROM PrxAccount a JOIN PrxToken t ON t.TokenId = ptokenid
    WHERE a.AccountId IN (SELECT prx_list(t.TokenSidList));
$$ LANGUAGE sql STABLE;

-- The token of a SID list (any order, duplicates ignored); a new list gets a new token.
CREATE OR REPLACE FUNCTION TranslateTokenSid(ptokensidlist text, INOUT tokenid integer) AS $$
#variable_conflict use_variable
DECLARE
    normal text := (SELECT string_agg(DISTINCT s, ',' ORDER BY s) FROM prx_list(ptokensidlist) s);
BEGIN
    IF normal IS NULL THEN
        RAISE EXCEPTION 'The token SID list is empty';
    END IF;
    INSERT INTO PrxToken (TokenSidList) VALUES (normal) ON CONFLICT (TokenSidList) DO NOTHING;
    SELECT t.TokenId INTO tokenid FROM PrxToken t WHERE t.TokenSidList = normal;
END $$ LANGUAGE plpgsql;

-- The identity of an account (by AccountId, else by name and authority), added when missing.
CREATE OR REPLACE FUNCTION SaveAccount(INOUT identityid integer, paccountname text, paccountid text, paccountauthority text,
    paccounttype smallint, pemailaddress text, pdisplayname text, plastlogin timestamp) AS $$
#variable_conflict use_variable
BEGIN
    SELECT a.IdentityId INTO identityid FROM PrxAccount a
    WHERE (coalesce(paccountid, '') <> '' AND a.AccountId = paccountid)
       OR (coalesce(paccountid, '') = '' AND lower(a.AccountName) = lower(paccountname)
           AND lower(a.AccountAuthority) = lower(coalesce(paccountauthority, '')))
    ORDER BY a.IdentityId LIMIT 1;
    IF identityid IS NULL THEN
        INSERT INTO PrxAccount (AccountName, AccountId, AccountAuthority, AccountType, EmailAddress, DisplayName, LastLogin)
        VALUES (coalesce(paccountname, ''), coalesce(paccountid, ''), coalesce(paccountauthority, ''), coalesce(paccounttype, 0),
                pemailaddress, pdisplayname, plastlogin)
        RETURNING PrxAccount.IdentityId INTO identityid;
    ELSE
        UPDATE PrxAccount SET LastLogin = coalesce(plastlogin, LastLogin),
            EmailAddress = coalesce(pemailaddress, EmailAddress), DisplayName = coalesce(pdisplayname, DisplayName)
        WHERE PrxAccount.IdentityId = identityid;
    END IF;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE FUNCTION GetIdentity(pidentityid integer, paccountid text, paccountname text, paccounttype integer)
RETURNS TABLE (IdentityId integer, AccountId text, AccountName text, AccountAuthority text, AccountType smallint,
               LastLogin timestamp, EmailAddress text, DisplayName text) AS $$
    SELECT a.IdentityId, a.AccountId, a.AccountName, a.AccountAuthority, a.AccountType, a.LastLogin, a.EmailAddress, a.DisplayName
    FROM PrxAccount a
    WHERE (pidentityid IS NULL OR a.IdentityId = pidentityid)
      AND (paccountid IS NULL OR a.AccountId = paccountid)
      AND (paccountname IS NULL OR lower(a.AccountName) = lower(paccountname))
      AND (paccounttype IS NULL OR a.AccountType = paccounttype)
    ORDER BY a.AccountName, a.IdentityId;
$$ LANGUAGE sql STABLE;

-- By name (any case, an empty name matches all) and identity.
CREATE OR REPLACE FUNCTION GetAccountByName(paccountname text, pidentityid integer)
RETURNS TABLE (IdentityId integer, AccountId text, AccountName text, AccountAuthority text, AccountType smallint,
               LastLogin timestamp, EmailAddress text, DisplayName text) AS $$
    SELECT a.IdentityId, a.AccountId, a.AccountName, a.AccountAuthority, a.AccountType, a.LastLogin, a.EmailAddress, a.DisplayName
    FROM PrxAccount a
    WHERE (coalesce(paccountname, '') = '' OR lower(a.AccountName) = lower(paccountname))
      AND (pidentityid IS NULL OR a.IdentityId = pidentityid)
    ORDER BY a.AccountName, a.IdentityId;
$$ LANGUAGE sql STABLE;

-- Accounts, HasSecurity 1 for those that hold an entry.
CREATE OR REPLACE FUNCTION GetUserAccount(paccountname text, paccountauthority text, ppagenumber integer, prowsperpage integer,
    psortexpression text, paccounttype smallint, plastlogintime timestamp, pidentityid integer)
RETURNS TABLE (IdentityId integer, AccountId text, AccountName text, AccountAuthority text, AccountType smallint,
               HasSecurity integer, LastLogin timestamp, EmailAddress text, DisplayName text, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT a.IdentityId, a.AccountId, a.AccountName, a.AccountAuthority, a.AccountType,
                (EXISTS (SELECT 1 FROM PrxSecurity s WHERE s.IdentityId = a.IdentityId))::integer AS HasSecurity,
                a.LastLogin, a.EmailAddress, a.DisplayName
         FROM PrxAccount a
         WHERE ($3 IS NULL OR a.AccountName ILIKE ''%'' || $3 || ''%'')
           AND ($4 IS NULL OR lower(a.AccountAuthority) = lower($4))
           AND ($5 IS NULL OR a.AccountType = $5)
           AND ($6 IS NULL OR a.LastLogin >= $6)
           AND ($7 IS NULL OR a.IdentityId = $7)',
        psortexpression, ARRAY['accountname', 'accountauthority', 'accounttype', 'lastlogin', 'emailaddress', 'displayname', 'identityid'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), paccountname, paccountauthority, paccounttype, plastlogintime, pidentityid;
END $$ LANGUAGE plpgsql STABLE;

-- Accounts with a user category, their groups as a comma-separated list.
CREATE OR REPLACE FUNCTION GetUserCategoryData(ppagenumber integer, prowsperpage integer, psortexpression text, paccountname text,
    paccountid text, psecuritygroupidlist text, pusercategory integer, pidentityid integer, paccountauthority text, paccounttype smallint)
RETURNS TABLE (IdentityId integer, AccountName text, AccountId text, Category integer, GroupId text, WorkstationId text,
               StationName text, IPAddress text, AccountAuthority text, AccountType smallint, EmailAddress text, DisplayName text,
               TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT a.IdentityId, a.AccountName, a.AccountId, a.Category::integer AS Category,
                coalesce((SELECT string_agg(g.GroupId::text, '','' ORDER BY g.GroupId) FROM PrxAccountGroup g WHERE g.IdentityId = a.IdentityId), '''') AS GroupId,
                coalesce(a.WorkstationId::text, '''') AS WorkstationId, coalesce(w.StationName, '''') AS StationName,
                coalesce(w.IpAddress, '''') AS IPAddress, a.AccountAuthority, a.AccountType,
                coalesce(a.EmailAddress, '''') AS EmailAddress, coalesce(a.DisplayName, '''') AS DisplayName
         FROM PrxAccount a LEFT JOIN PrxWorkstation w ON w.WorkstationId = a.WorkstationId
         WHERE a.Category IS NOT NULL
           AND ($3 IS NULL OR a.AccountName ILIKE ''%'' || $3 || ''%'')
           AND ($4 IS NULL OR a.AccountId = $4)
           AND ($5 IS NULL OR a.AccountId IN (SELECT prx_list($5)))
           AND ($6 IS NULL OR a.Category = $6)
           AND ($7 IS NULL OR a.IdentityId = $7)
           AND ($8 IS NULL OR lower(a.AccountAuthority) = lower($8))
           AND ($9 IS NULL OR a.AccountType = $9)',
        psortexpression, ARRAY['accountname', 'accountauthority', 'category', 'stationname', 'accounttype', 'identityid'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), paccountname, paccountid, psecuritygroupidlist,
          pusercategory, pidentityid, paccountauthority, paccounttype;
END $$ LANGUAGE plpgsql STABLE;

-- At login: the category of the user's own account or else of the first of its groups that has one
-- (by category), and the token of the user's SID with its groups' SIDs.
CREATE OR REPLACE FUNCTION GetUserCategory(paccountname text, paccountid text, psecuritygroupidlist text, pemailaddress text,
    pdisplayname text, paccountauthority text)
RETURNS TABLE (UserName text, UserCategory integer, WorkstationId uuid, TokenId integer, IdentityId integer) AS $$
    SELECT paccountname, a.Category::integer, a.WorkstationId,
           TranslateTokenSid(concat_ws(',', paccountid, psecuritygroupidlist), NULL), a.IdentityId
    FROM PrxAccount a
    WHERE a.Category IS NOT NULL
      AND (a.AccountId = paccountid OR a.AccountId IN (SELECT prx_list(psecuritygroupidlist)))
    ORDER BY (a.AccountId = paccountid) DESC, a.Category
    LIMIT 1;
$$ LANGUAGE sql;

-- Adds or updates an account with its category, groups and gateway, group, host and session masks
-- (a mask of 0 removes that entry).
CREATE OR REPLACE FUNCTION UpdateUserCategory(INOUT identityid integer, paccountname text, paccountid text, pcategory smallint,
    paccountauthority text, paccounttype smallint, pisenabled boolean, plastlogin timestamp, pgroupidlist text, pworkstationid uuid,
    pemailaddress text, pdisplayname text, pgwysecmask integer, popersecmask integer, psetsecmask integer, pgrpsecmask integer,
    phstsecmask integer, psessecmask integer) AS $$
#variable_conflict use_variable
DECLARE
    masks integer[] := ARRAY[pgwysecmask, psetsecmask, popersecmask];
    i integer;
BEGIN
    IF coalesce(identityid, 0) <= 0 THEN
        identityid := SaveAccount(NULL, paccountname, paccountid, paccountauthority, paccounttype, pemailaddress, pdisplayname, plastlogin);
    END IF;
    UPDATE PrxAccount SET Category = pcategory, IsEnabled = coalesce(pisenabled, true), WorkstationId = pworkstationid,
        AccountName = coalesce(paccountname, AccountName), AccountAuthority = coalesce(paccountauthority, AccountAuthority),
        AccountType = coalesce(paccounttype, AccountType), LastLogin = coalesce(plastlogin, LastLogin),
        EmailAddress = pemailaddress, DisplayName = pdisplayname
    WHERE PrxAccount.IdentityId = identityid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'Identity % does not exist', identityid;
    END IF;
    -- The entries on the groups the user had go with them.
    DELETE FROM PrxSecurity s USING PrxAccountGroup g
    WHERE g.IdentityId = identityid AND s.IdentityId = identityid AND s.ContextId = g.GroupId AND s.RightTypeId IN (4, 5, 6);
    DELETE FROM PrxAccountGroup g WHERE g.IdentityId = identityid;
    INSERT INTO PrxAccountGroup (IdentityId, GroupId) SELECT DISTINCT identityid, s::uuid FROM prx_list(pgroupidlist) s;
    FOR i IN 1..3 LOOP
        PERFORM prx_set_ace(identityid, i::smallint, NULL, masks[i], 0::smallint);
    END LOOP;
    -- Group, host and session masks go on each of the user's groups, down to sub-groups.
    PERFORM prx_set_ace(identityid, r.t, g.GroupId, r.m, 1::smallint)
    FROM PrxAccountGroup g, (VALUES (4::smallint, pgrpsecmask), (5::smallint, phstsecmask), (6::smallint, psessecmask)) AS r (t, m)
    WHERE g.IdentityId = identityid;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE FUNCTION DeleteUserCategory(pidentityid integer) RETURNS void AS $$
    UPDATE PrxAccount SET Category = NULL, WorkstationId = NULL WHERE IdentityId = pidentityid;
    DELETE FROM PrxAccountGroup WHERE IdentityId = pidentityid;
$$ LANGUAGE sql;

-- ---------------------------------------------------------------------------------------------
-- Security entries and permissions
-- ---------------------------------------------------------------------------------------------

-- Sets one entry; a mask of 0 (or none) removes it. No context means the gateway.
CREATE OR REPLACE FUNCTION prx_set_ace(pidentityid integer, prighttypeid smallint, pcontextid uuid, paccessmask integer, ppropagation smallint)
RETURNS void AS $$
BEGIN
    IF coalesce(paccessmask, 0) = 0 THEN
        DELETE FROM PrxSecurity WHERE IdentityId = pidentityid AND RightTypeId = prighttypeid
            AND ContextId = coalesce(pcontextid, '00000000-0000-0000-0000-000000000000');
    ELSE
        INSERT INTO PrxSecurity (IdentityId, RightTypeId, ContextId, AccessMask, Propagation)
        VALUES (pidentityid, prighttypeid, coalesce(pcontextid, '00000000-0000-0000-0000-000000000000'), paccessmask, coalesce(ppropagation, 0))
        ON CONFLICT (IdentityId, RightTypeId, ContextId) DO UPDATE SET AccessMask = EXCLUDED.AccessMask, Propagation = EXCLUDED.Propagation;
    END IF;
END $$ LANGUAGE plpgsql;

-- The entries (types 4-6) in force on a group: its own, and those of each ancestor that propagate,
-- climbing while the group below inherits. Inherited entries name the group they come from.
CREATE OR REPLACE FUNCTION prx_group_aces(pgroupid uuid)
RETURNS TABLE (IdentityId integer, RightTypeId smallint, AccessMask integer, Propagation smallint, Inherited boolean, ParentId uuid) AS $$
    WITH RECURSIVE chain (GroupId, Depth, Inherits) AS (
        SELECT g.GroupId, 0, g.InheritPermissions FROM PrxGroup g WHERE g.GroupId = pgroupid
        UNION ALL
        SELECT p.GroupId, c.Depth + 1, p.InheritPermissions
        FROM chain c JOIN PrxGroup g ON g.GroupId = c.GroupId JOIN PrxGroup p ON p.GroupId = g.ParentGroupId
        WHERE c.Inherits AND c.Depth < 100
    )
    SELECT s.IdentityId, s.RightTypeId, s.AccessMask, s.Propagation, c.Depth > 0, c.GroupId
    FROM chain c JOIN PrxSecurity s ON s.ContextId = c.GroupId AND s.RightTypeId IN (4, 5, 6)
    WHERE c.Depth = 0 OR s.Propagation = 1;
$$ LANGUAGE sql STABLE;

-- The host and session entries (types 7, 8) in force on a host: its own, and when it inherits,
-- the host and session entries of each group it is in.
CREATE OR REPLACE FUNCTION prx_host_aces(phostid uuid)
RETURNS TABLE (IdentityId integer, RightTypeId smallint, AccessMask integer, Inherited boolean, ParentId uuid) AS $$
    SELECT s.IdentityId, s.RightTypeId, s.AccessMask, false, s.ContextId
    FROM PrxSecurity s WHERE s.ContextId = phostid AND s.RightTypeId IN (7, 8)
    UNION ALL
    SELECT a.IdentityId, (a.RightTypeId + 2)::smallint, a.AccessMask, true, a.ParentId
    FROM PrxWorkstation w JOIN PrxGroupMember m ON m.HostId = w.WorkstationId
         CROSS JOIN LATERAL prx_group_aces(m.GroupId) a
    WHERE w.WorkstationId = phostid AND w.InheritPermissions AND a.RightTypeId IN (5, 6);
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetGatewayPermission(ptokenid integer, pusercategory integer)
RETURNS TABLE (DataMaxAccess integer, SettingMaxAccess integer, OperationMaxAccess integer) AS $$
    SELECT coalesce(bit_or(s.AccessMask) FILTER (WHERE s.RightTypeId = 1), 0),
           coalesce(bit_or(s.AccessMask) FILTER (WHERE s.RightTypeId = 2), 0),
           coalesce(bit_or(s.AccessMask) FILTER (WHERE s.RightTypeId = 3), 0)
    FROM PrxSecurity s
    WHERE s.RightTypeId IN (1, 2, 3) AND s.IdentityId IN (SELECT prx_token_identities(ptokenid));
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetGroupPermission(ptokenid integer, pusercategory integer, pgroupid uuid)
RETURNS TABLE (GroupMaxAccess integer, HostMaxAccess integer, SessionMaxAccess integer) AS $$
    SELECT coalesce(bit_or(a.AccessMask) FILTER (WHERE a.RightTypeId = 4), 0),
           coalesce(bit_or(a.AccessMask) FILTER (WHERE a.RightTypeId = 5), 0),
           coalesce(bit_or(a.AccessMask) FILTER (WHERE a.RightTypeId = 6), 0)
    FROM prx_group_aces(pgroupid) a
    WHERE a.IdentityId IN (SELECT prx_token_identities(ptokenid));
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetHostPermission(ptokenid integer, phostid uuid, pusercategory integer)
RETURNS TABLE (HostMaxAccess integer, SessionMaxAccess integer) AS $$
    SELECT coalesce(bit_or(a.AccessMask) FILTER (WHERE a.RightTypeId = 7), 0),
           coalesce(bit_or(a.AccessMask) FILTER (WHERE a.RightTypeId = 8), 0)
    FROM prx_host_aces(phostid) a
    WHERE a.IdentityId IN (SELECT prx_token_identities(ptokenid));
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetGatewaySecurity(ppagenumber integer, prowsperpage integer, psortexpression text, pidentityid integer, paccountid text)
RETURNS TABLE (IdentityId integer, AccountName text, AccountId text, AccountAuthority text, AccountType smallint,
               DataServicesAccessMask integer, OperationsAccessMask integer, SettingsAccessMask integer, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT a.IdentityId, a.AccountName, a.AccountId, a.AccountAuthority, a.AccountType,
                coalesce(max(s.AccessMask) FILTER (WHERE s.RightTypeId = 1), 0) AS DataServicesAccessMask,
                coalesce(max(s.AccessMask) FILTER (WHERE s.RightTypeId = 3), 0) AS OperationsAccessMask,
                coalesce(max(s.AccessMask) FILTER (WHERE s.RightTypeId = 2), 0) AS SettingsAccessMask
         FROM PrxAccount a JOIN PrxSecurity s ON s.IdentityId = a.IdentityId AND s.RightTypeId IN (1, 2, 3)
         WHERE ($3 IS NULL OR a.IdentityId = $3) AND ($4 IS NULL OR a.AccountId = $4)
         GROUP BY a.IdentityId',
        psortexpression, ARRAY['accountname', 'accountauthority', 'accounttype', 'identityid'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), pidentityid, paccountid;
END $$ LANGUAGE plpgsql STABLE;

-- One row per group, identity and group the entries come from.
CREATE OR REPLACE FUNCTION GetGroupSecurity(ppagenumber integer, prowsperpage integer, psortexpression text, pgroupid uuid,
    pidentityid integer, pisinherited boolean)
RETURNS TABLE (GroupId uuid, GroupName text, InheritPermissions boolean, ParentId uuid, ParentName text, IdentityId integer,
               AccountName text, AccountId text, Inherited boolean, Propagation smallint, AccountAuthority text, AccountType smallint,
               GroupAccessMask integer, HostAccessMask integer, SessionAccessMask integer, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT g.GroupId, g.GroupName, g.InheritPermissions, x.ParentId, p.GroupName AS ParentName, a.IdentityId,
                a.AccountName, a.AccountId, x.Inherited, max(x.Propagation)::smallint AS Propagation, a.AccountAuthority, a.AccountType,
                coalesce(max(x.AccessMask) FILTER (WHERE x.RightTypeId = 4), 0) AS GroupAccessMask,
                coalesce(max(x.AccessMask) FILTER (WHERE x.RightTypeId = 5), 0) AS HostAccessMask,
                coalesce(max(x.AccessMask) FILTER (WHERE x.RightTypeId = 6), 0) AS SessionAccessMask
         FROM PrxGroup g CROSS JOIN LATERAL prx_group_aces(g.GroupId) x
              JOIN PrxAccount a ON a.IdentityId = x.IdentityId JOIN PrxGroup p ON p.GroupId = x.ParentId
         WHERE ($3 IS NULL OR g.GroupId = $3) AND ($4 IS NULL OR x.IdentityId = $4) AND ($5 IS NULL OR x.Inherited = $5)
         GROUP BY g.GroupId, x.ParentId, p.GroupName, a.IdentityId, x.Inherited',
        psortexpression, ARRAY['accountname', 'groupname', 'parentname', 'accountauthority', 'accounttype', 'inherited'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), pgroupid, pidentityid, pisinherited;
END $$ LANGUAGE plpgsql STABLE;

CREATE OR REPLACE FUNCTION GetHostSecurity(ppagenumber integer, prowsperpage integer, psortexpression text, phostid uuid,
    pidentityid integer, pisinherited boolean)
RETURNS TABLE (ObjectId uuid, ObjectName text, InheritPermissions boolean, ParentId uuid, ParentName text, IdentityId integer,
               AccountName text, AccountId text, Inherited boolean, AccountAuthority text, AccountType smallint,
               HostAccessMask integer, SessionAccessMask integer, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT w.WorkstationId AS ObjectId, w.StationName AS ObjectName, w.InheritPermissions, x.ParentId,
                coalesce(p.GroupName, w.StationName) AS ParentName, a.IdentityId, a.AccountName, a.AccountId, x.Inherited,
                a.AccountAuthority, a.AccountType,
                coalesce(max(x.AccessMask) FILTER (WHERE x.RightTypeId = 7), 0) AS HostAccessMask,
                coalesce(max(x.AccessMask) FILTER (WHERE x.RightTypeId = 8), 0) AS SessionAccessMask
         FROM PrxWorkstation w CROSS JOIN LATERAL prx_host_aces(w.WorkstationId) x
              JOIN PrxAccount a ON a.IdentityId = x.IdentityId LEFT JOIN PrxGroup p ON p.GroupId = x.ParentId
         WHERE ($3 IS NULL OR w.WorkstationId = $3) AND ($4 IS NULL OR x.IdentityId = $4) AND ($5 IS NULL OR x.Inherited = $5)
         GROUP BY w.WorkstationId, x.ParentId, p.GroupName, a.IdentityId, x.Inherited',
        psortexpression, ARRAY['accountname', 'objectname', 'parentname', 'accountauthority', 'accounttype', 'inherited'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), phostid, pidentityid, pisinherited;
END $$ LANGUAGE plpgsql STABLE;

CREATE OR REPLACE FUNCTION SetDataSecurity(pidentityid integer, paccessmask integer) RETURNS void AS $$
    SELECT prx_set_ace(pidentityid, 1::smallint, NULL, paccessmask, 0::smallint);
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION SetSettingSecurity(pidentityid integer, paccessmask integer) RETURNS void AS $$
    SELECT prx_set_ace(pidentityid, 2::smallint, NULL, paccessmask, 0::smallint);
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION SetOperationSecurity(pidentityid integer, paccessmask integer) RETURNS void AS $$
    SELECT prx_set_ace(pidentityid, 3::smallint, NULL, paccessmask, 0::smallint);
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION prx_set_group_ace(pidentityid integer, prighttypeid smallint, paccessmask integer, pgroupid uuid,
    ppropagation smallint, pinheritpermissions boolean) RETURNS void AS $$
BEGIN
    UPDATE PrxGroup SET InheritPermissions = coalesce(pinheritpermissions, InheritPermissions) WHERE GroupId = pgroupid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'Group % does not exist', pgroupid;
    END IF;
    PERFORM prx_set_ace(pidentityid, prighttypeid, pgroupid, paccessmask, ppropagation);
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE FUNCTION SetGroupGroupSecurity(pidentityid integer, paccessmask integer, pgroupid uuid, ppropagation smallint,
    pinheritpermissions boolean) RETURNS void AS $$
    SELECT prx_set_group_ace(pidentityid, 4::smallint, paccessmask, pgroupid, ppropagation, pinheritpermissions);
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION SetGroupHostSecurity(pidentityid integer, paccessmask integer, pgroupid uuid, ppropagation smallint,
    pinheritpermissions boolean) RETURNS void AS $$
    SELECT prx_set_group_ace(pidentityid, 5::smallint, paccessmask, pgroupid, ppropagation, pinheritpermissions);
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION SetGroupSessionSecurity(pidentityid integer, paccessmask integer, pgroupid uuid, ppropagation smallint,
    pinheritpermissions boolean) RETURNS void AS $$
    SELECT prx_set_group_ace(pidentityid, 6::smallint, paccessmask, pgroupid, ppropagation, pinheritpermissions);
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION prx_set_host_ace(pidentityid integer, prighttypeid smallint, paccessmask integer, phostid uuid,
    pinheritpermissions boolean) RETURNS void AS $$
BEGIN
    UPDATE PrxWorkstation SET InheritPermissions = coalesce(pinheritpermissions, InheritPermissions) WHERE WorkstationId = phostid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'Host % does not exist', phostid;
    END IF;
    PERFORM prx_set_ace(pidentityid, prighttypeid, phostid, paccessmask, 0::smallint);
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE FUNCTION SetHostHostSecurity(pidentityid integer, paccessmask integer, pobjectid uuid, pinheritpermissions boolean)
RETURNS void AS $$
    SELECT prx_set_host_ace(pidentityid, 7::smallint, paccessmask, pobjectid, pinheritpermissions);
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION SetHostSessionSecurity(pidentityid integer, paccessmask integer, pobjectid uuid, pinheritpermissions boolean)
RETURNS void AS $$
    SELECT prx_set_host_ace(pidentityid, 8::smallint, paccessmask, pobjectid, pinheritpermissions);
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION RemoveSecurity(pidentityid integer, prighttypeid smallint, pcontextid uuid) RETURNS void AS $$
    SELECT prx_set_ace(pidentityid, prighttypeid, pcontextid, 0, 0::smallint);
$$ LANGUAGE sql;

-- The inherited entries of one type become the group's own.
CREATE OR REPLACE FUNCTION ConvertGroupInheritenceAce(pgroupid uuid, prighttypeid smallint) RETURNS void AS $$
    INSERT INTO PrxSecurity (IdentityId, RightTypeId, ContextId, AccessMask, Propagation)
    SELECT a.IdentityId, a.RightTypeId, pgroupid, bit_or(a.AccessMask), max(a.Propagation)
    FROM prx_group_aces(pgroupid) a WHERE a.Inherited AND a.RightTypeId = prighttypeid
    GROUP BY a.IdentityId, a.RightTypeId
    ON CONFLICT (IdentityId, RightTypeId, ContextId) DO UPDATE SET AccessMask = PrxSecurity.AccessMask | EXCLUDED.AccessMask;
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION ConvertHostInheritenceAce(phostid uuid, prighttypeid smallint) RETURNS void AS $$
    INSERT INTO PrxSecurity (IdentityId, RightTypeId, ContextId, AccessMask, Propagation)
    SELECT a.IdentityId, a.RightTypeId, phostid, bit_or(a.AccessMask), 0
    FROM prx_host_aces(phostid) a WHERE a.Inherited AND a.RightTypeId = prighttypeid
    GROUP BY a.IdentityId, a.RightTypeId
    ON CONFLICT (IdentityId, RightTypeId, ContextId) DO UPDATE SET AccessMask = PrxSecurity.AccessMask | EXCLUDED.AccessMask;
$$ LANGUAGE sql;

-- Marks the entries of one type on one object while rights are imported.
CREATE OR REPLACE FUNCTION UpdateImportFlag(prighttypename text, ptarget smallint, paction smallint, pcontextid uuid) RETURNS void AS $$
    UPDATE PrxSecurity SET ImportFlag = paction
    WHERE RightTypeId = ptarget AND ContextId = coalesce(pcontextid, '00000000-0000-0000-0000-000000000000');
$$ LANGUAGE sql;

-- ---------------------------------------------------------------------------------------------
-- Groups and membership
-- ---------------------------------------------------------------------------------------------

-- Adds the group or updates it; a group can't be moved under itself or its own sub-group.
CREATE OR REPLACE FUNCTION UpdateGroup(pgroupid uuid, pparentgroupid uuid, pgroupname text, pgroupdescription text, pgrouptype bigint,
    pinheritpermissions boolean) RETURNS void AS $$
BEGIN
    IF pparentgroupid = '00000000-0000-0000-0000-000000000000' THEN
        pparentgroupid := NULL;
    END IF;
    IF pparentgroupid IS NOT NULL AND EXISTS (
        WITH RECURSIVE up (GroupId) AS (
            SELECT pparentgroupid
            UNION
            SELECT g.ParentGroupId FROM up JOIN PrxGroup g ON g.GroupId = up.GroupId WHERE g.ParentGroupId IS NOT NULL)
        SELECT 1 FROM up WHERE up.GroupId = pgroupid) THEN
        RAISE EXCEPTION 'Group % can''t be placed under itself', pgroupid;
    END IF;
    INSERT INTO PrxGroup (GroupId, ParentGroupId, GroupName, GroupDescription, GroupType, InheritPermissions)
    VALUES (pgroupid, pparentgroupid, pgroupname, coalesce(pgroupdescription, ''), coalesce(pgrouptype, 0), coalesce(pinheritpermissions, true))
    ON CONFLICT (GroupId) DO UPDATE SET ParentGroupId = EXCLUDED.ParentGroupId, GroupName = EXCLUDED.GroupName,
        GroupDescription = EXCLUDED.GroupDescription, GroupType = EXCLUDED.GroupType, InheritPermissions = EXCLUDED.InheritPermissions;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE FUNCTION SetGroupInheritanceFlag(pgroupid uuid, pinheritpermissions boolean) RETURNS void AS $$
    UPDATE PrxGroup SET InheritPermissions = pinheritpermissions WHERE GroupId = pgroupid;
$$ LANGUAGE sql;

-- With SyncHostSecurity the host takes its permissions from its groups again.
CREATE OR REPLACE FUNCTION AddGroupMember(pgroupid uuid, phostid uuid, psynchostsecurity boolean) RETURNS void AS $$
    INSERT INTO PrxGroupMember (GroupId, HostId) VALUES (pgroupid, phostid) ON CONFLICT DO NOTHING;
    UPDATE PrxWorkstation SET InheritPermissions = true WHERE WorkstationId = phostid AND psynchostsecurity;
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION RemoveGroupMember(pgroupid uuid, phostid uuid, psynchostsecurity boolean) RETURNS void AS $$
    DELETE FROM PrxGroupMember WHERE GroupId = pgroupid AND HostId = phostid;
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION prx_group_row(pgroupid uuid, ptokenid integer)
RETURNS TABLE (GroupMaxAccess integer, HostMaxAccess integer, SessionMaxAccess integer) AS $$
    SELECT * FROM GetGroupPermission(ptokenid, NULL, pgroupid);
$$ LANGUAGE sql STABLE;

-- The groups below GroupId (the top groups when none), down to MaxLevel levels (1 is the first).
CREATE OR REPLACE FUNCTION GetGroupForUser(ptokenid integer, pusercategory integer, psortexpression text, pgroupname text,
    pgrouptype bigint, pgroupid uuid, pmaxlevel integer)
RETURNS TABLE (GroupId uuid, ParentGroupId uuid, ParentGroupName text, GroupName text, GroupDescription text, GroupType bigint,
               InheritPermissions boolean, Level integer, GroupMaxAccess integer, HostMaxAccess integer, SessionMaxAccess integer,
               HasChildren boolean, HostCount integer, Total integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'WITH RECURSIVE tree (GroupId, Level) AS (
             SELECT g.GroupId, 1 FROM PrxGroup g
             WHERE ($5 IS NULL AND g.ParentGroupId IS NULL) OR ($5 IS NOT NULL AND g.ParentGroupId = $5)
             UNION ALL
             SELECT g.GroupId, t.Level + 1 FROM tree t JOIN PrxGroup g ON g.ParentGroupId = t.GroupId
             WHERE $6 IS NULL OR t.Level < $6)
         SELECT g.GroupId, g.ParentGroupId, p.GroupName AS ParentGroupName, g.GroupName, g.GroupDescription, g.GroupType,
                g.InheritPermissions, t.Level, r.GroupMaxAccess, r.HostMaxAccess, r.SessionMaxAccess,
                EXISTS (SELECT 1 FROM PrxGroup c WHERE c.ParentGroupId = g.GroupId) AS HasChildren,
                (SELECT count(*) FROM PrxGroupMember m WHERE m.GroupId = g.GroupId)::integer AS HostCount
         FROM tree t JOIN PrxGroup g ON g.GroupId = t.GroupId LEFT JOIN PrxGroup p ON p.GroupId = g.ParentGroupId
              CROSS JOIN LATERAL prx_group_row(g.GroupId, $7) r
         WHERE ($3 IS NULL OR g.GroupName ILIKE ''%'' || $3 || ''%'') AND ($4 IS NULL OR g.GroupType = $4)',
        psortexpression, ARRAY['level', 'groupname', 'groupdescription', 'grouptype', 'parentgroupname', 'hostcount'], 'total')
    USING NULL::bigint, 0::bigint, pgroupname, pgrouptype, pgroupid, pmaxlevel, ptokenid;
END $$ LANGUAGE plpgsql STABLE;

-- The groups a host is in.
CREATE OR REPLACE FUNCTION GetGroupForHost(ptokenid integer, phostid uuid)
RETURNS TABLE (GroupId uuid, ParentGroupId uuid, ParentGroupName text, GroupName text, GroupDescription text, GroupType bigint,
               InheritPermissions boolean, Level integer, GroupMaxAccess integer, HostMaxAccess integer, SessionMaxAccess integer,
               HasChildren boolean, Total integer, HostCount integer) AS $$
    SELECT g.GroupId, g.ParentGroupId, p.GroupName, g.GroupName, g.GroupDescription, g.GroupType, g.InheritPermissions, 1,
           r.GroupMaxAccess, r.HostMaxAccess, r.SessionMaxAccess,
           EXISTS (SELECT 1 FROM PrxGroup c WHERE c.ParentGroupId = g.GroupId),
           (count(*) OVER ())::integer,
           (SELECT count(*) FROM PrxGroupMember x WHERE x.GroupId = g.GroupId)::integer
    FROM PrxGroupMember m JOIN PrxGroup g ON g.GroupId = m.GroupId LEFT JOIN PrxGroup p ON p.GroupId = g.ParentGroupId
         CROSS JOIN LATERAL prx_group_row(g.GroupId, ptokenid) r
    WHERE m.HostId = phostid
    ORDER BY g.GroupName;
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetGroup(ptokenid integer, pusercategory integer, pgroupid uuid, pparentgroupid uuid, pgroupname text,
    pgrouptype bigint, ppagenumber integer, prowsperpage integer)
RETURNS TABLE (GroupId uuid, ParentGroupId uuid, GroupName text, GroupDescription text, GroupType bigint, InheritPermissions boolean,
               GroupMaxAccess integer, HostMaxAccess integer, SessionMaxAccess integer) AS $$
    SELECT g.GroupId, g.ParentGroupId, g.GroupName, g.GroupDescription, g.GroupType, g.InheritPermissions,
           r.GroupMaxAccess, r.HostMaxAccess, r.SessionMaxAccess
    FROM PrxGroup g CROSS JOIN LATERAL prx_group_row(g.GroupId, ptokenid) r
    WHERE (pgroupid IS NULL OR g.GroupId = pgroupid) AND (pparentgroupid IS NULL OR g.ParentGroupId = pparentgroupid)
      AND (pgroupname IS NULL OR g.GroupName ILIKE '%' || pgroupname || '%') AND (pgrouptype IS NULL OR g.GroupType = pgrouptype)
    ORDER BY g.GroupName
    LIMIT prx_limit(prowsperpage) OFFSET prx_offset(ppagenumber, prowsperpage);
$$ LANGUAGE sql STABLE;

-- The groups given to the token's accounts.
CREATE OR REPLACE FUNCTION GetUserGroup(ptokenid integer)
RETURNS TABLE (GroupId uuid, ParentGroupId uuid, GroupName text, GroupDescription text, GroupType bigint, InheritPermissions boolean,
               GroupMaxAccess integer, HostMaxAccess integer, SessionMaxAccess integer) AS $$
    SELECT DISTINCT g.GroupId, g.ParentGroupId, g.GroupName, g.GroupDescription, g.GroupType, g.InheritPermissions,
           r.GroupMaxAccess, r.HostMaxAccess, r.SessionMaxAccess
    FROM PrxAccountGroup a JOIN PrxGroup g ON g.GroupId = a.GroupId CROSS JOIN LATERAL prx_group_row(g.GroupId, ptokenid) r
    WHERE a.IdentityId IN (SELECT prx_token_identities(ptokenid));
$$ LANGUAGE sql STABLE;

-- The groups the token may see.
CREATE OR REPLACE FUNCTION GetGroupCount(ptokenid integer) RETURNS SETOF integer AS $$
    SELECT count(*)::integer FROM PrxGroup g CROSS JOIN LATERAL prx_group_row(g.GroupId, ptokenid) r WHERE r.GroupMaxAccess <> 0;
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetHostMembership(phostid uuid)
RETURNS TABLE (GroupId uuid, ParentGroupId uuid, GroupName text, GroupDescription text, GroupType bigint, InheritPermissions boolean) AS $$
    SELECT g.GroupId, g.ParentGroupId, g.GroupName, g.GroupDescription, g.GroupType, g.InheritPermissions
    FROM PrxGroupMember m JOIN PrxGroup g ON g.GroupId = m.GroupId WHERE m.HostId = phostid ORDER BY g.GroupName;
$$ LANGUAGE sql STABLE;

-- ---------------------------------------------------------------------------------------------
-- Hosts
-- ---------------------------------------------------------------------------------------------

CREATE OR REPLACE FUNCTION SetHostInheritanceFlag(pworkstationid uuid, pinheritpermissions boolean) RETURNS void AS $$
BEGIN
    UPDATE PrxWorkstation SET InheritPermissions = pinheritpermissions WHERE WorkstationId = pworkstationid;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'Host % does not exist', pworkstationid;
    END IF;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE FUNCTION UpdateWorkStation(pworkstationid uuid, plastconnect timestamp, plaststatus bigint, plastupdate timestamp,
    pstationname text, pmachinename text, pdnsname text, pipaddress text, plastknownipaddress text, pprotocol text, pserialnumber text,
    phostcrc integer, phostversion text, poperatingsystem text, pmacaddress text, phostcaps integer, psharedsecret text,
    pgpxflags integer, ptrialexp integer, psessionid integer, piskowngateway boolean, pismanaged boolean, pisrunning boolean,
    pissharedsecret boolean, ptransience integer, ptransientrecordingid text, ptsclientipaddress text, ptsclientname text,
    pextensiontags bytea, plaststatusiscontrolconnection boolean, ploggedinuser text, pcerterror bytea, peffectivesecurityid uuid,
    pinheritpermissions boolean) RETURNS void AS $$
    INSERT INTO PrxWorkstation (WorkstationId, LastConnect, LastStatus, LastUpdate, StationName, MachineName, DNSName, IpAddress,
        LastKnownIpAddress, Protocol, SerialNumber, HostCRC, HostVersion, OperatingSystem, MacAddress, HostCaps, SharedSecret, GpxFlags,
        TrialExp, SessionId, IsKnownGateway, IsManaged, IsRunning, IsSharedSecret, Transience, TransientRecordingId, TSClientIpAddress,
        TSClientName, ExtensionTags, LastStatusIsControlConnection, LoggedInUser, CertError, EffectiveSecurityId, InheritPermissions)
    VALUES (pworkstationid, coalesce(plastconnect, '1899-12-30'), coalesce(plaststatus, 0), coalesce(plastupdate, '1899-12-30'),
        coalesce(pstationname, ''), coalesce(pmachinename, ''), pdnsname, coalesce(pipaddress, ''), coalesce(plastknownipaddress, ''),
        coalesce(pprotocol, ''), coalesce(pserialnumber, ''), coalesce(phostcrc, 0), coalesce(phostversion, ''), poperatingsystem,
        pmacaddress, coalesce(phostcaps, 0), psharedsecret, coalesce(pgpxflags, 0), ptrialexp, psessionid, coalesce(piskowngateway, false),
        coalesce(pismanaged, false), coalesce(pisrunning, false), coalesce(pissharedsecret, false), coalesce(ptransience, 0),
        ptransientrecordingid, ptsclientipaddress, ptsclientname, pextensiontags, coalesce(plaststatusiscontrolconnection, false),
        ploggedinuser, pcerterror, peffectivesecurityid, coalesce(pinheritpermissions, true))
    ON CONFLICT (WorkstationId) DO UPDATE SET LastConnect = EXCLUDED.LastConnect, LastStatus = EXCLUDED.LastStatus,
        LastUpdate = EXCLUDED.LastUpdate, StationName = EXCLUDED.StationName, MachineName = EXCLUDED.MachineName,
        DNSName = EXCLUDED.DNSName, IpAddress = EXCLUDED.IpAddress, LastKnownIpAddress = EXCLUDED.LastKnownIpAddress,
        Protocol = EXCLUDED.Protocol, SerialNumber = EXCLUDED.SerialNumber, HostCRC = EXCLUDED.HostCRC, HostVersion = EXCLUDED.HostVersion,
        OperatingSystem = EXCLUDED.OperatingSystem, MacAddress = EXCLUDED.MacAddress, HostCaps = EXCLUDED.HostCaps,
        SharedSecret = EXCLUDED.SharedSecret, GpxFlags = EXCLUDED.GpxFlags, TrialExp = EXCLUDED.TrialExp, SessionId = EXCLUDED.SessionId,
        IsKnownGateway = EXCLUDED.IsKnownGateway, IsManaged = EXCLUDED.IsManaged, IsRunning = EXCLUDED.IsRunning,
        IsSharedSecret = EXCLUDED.IsSharedSecret, Transience = EXCLUDED.Transience, TransientRecordingId = EXCLUDED.TransientRecordingId,
        TSClientIpAddress = EXCLUDED.TSClientIpAddress, TSClientName = EXCLUDED.TSClientName, ExtensionTags = EXCLUDED.ExtensionTags,
        LastStatusIsControlConnection = EXCLUDED.LastStatusIsControlConnection, LoggedInUser = EXCLUDED.LoggedInUser,
        CertError = EXCLUDED.CertError, EffectiveSecurityId = EXCLUDED.EffectiveSecurityId, InheritPermissions = EXCLUDED.InheritPermissions;
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION UpdateHost(phostid uuid, phosttype smallint, plastconnect timestamp, plaststatus bigint, plastupdate timestamp)
RETURNS void AS $$
    INSERT INTO PrxWorkstation (WorkstationId, HostType, LastConnect, LastStatus, LastUpdate)
    VALUES (phostid, coalesce(phosttype, 1), coalesce(plastconnect, '1899-12-30'), coalesce(plaststatus, 0), coalesce(plastupdate, '1899-12-30'))
    ON CONFLICT (WorkstationId) DO UPDATE SET HostType = EXCLUDED.HostType, LastConnect = EXCLUDED.LastConnect,
        LastStatus = EXCLUDED.LastStatus, LastUpdate = EXCLUDED.LastUpdate;
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION UpdateUser(puserid uuid, phosttype smallint, plastconnect timestamp, plaststatus smallint, plastupdate timestamp,
    pprxname text, pusername text, puserdomain text) RETURNS void AS $$
    INSERT INTO PrxWorkstation (WorkstationId, HostType, LastConnect, LastStatus, LastUpdate, StationName, UserName, UserDomain)
    VALUES (puserid, coalesce(phosttype, 2), coalesce(plastconnect, '1899-12-30'), coalesce(plaststatus, 0), coalesce(plastupdate, '1899-12-30'),
        coalesce(pprxname, ''), pusername, puserdomain)
    ON CONFLICT (WorkstationId) DO UPDATE SET HostType = EXCLUDED.HostType, LastConnect = EXCLUDED.LastConnect,
        LastStatus = EXCLUDED.LastStatus, LastUpdate = EXCLUDED.LastUpdate, StationName = EXCLUDED.StationName,
        UserName = EXCLUDED.UserName, UserDomain = EXCLUDED.UserDomain;
$$ LANGUAGE sql;

-- A host as the host lists show it, with the token's rights on it and its live connections.
CREATE OR REPLACE FUNCTION prx_host_rows(ptokenid integer)
RETURNS TABLE (HostId uuid, LastConnect timestamp, LastStatus bigint, LastUpdate timestamp, HostKey text, StationName text,
               DisplayName text, MachineName text, DNSName text, IpAddress text, LastKnownIpAddress text, Protocol text, SerialNumber text,
               HostCRC integer, HostVersion text, OperatingSystem text, MacAddress text, HostCaps integer, GpxFlags integer,
               SessionId integer, TrialExp integer, ExtensionTags bytea, IsKnownGateway boolean, IsManaged boolean, IsRunning boolean,
               IsSharedSecret boolean, LastStatusIsControlConnection boolean, IsEncrypted boolean, RemoteControl boolean,
               Clipboard boolean, FileTransfer boolean, RemotePrinting boolean, RemoteManagement boolean, Chat boolean,
               ConnCount integer, HostMaxAccess integer, SessionMaxAccess integer, IsRec boolean, IsRev boolean, Transience integer,
               InheritPermissions boolean, StartTime timestamp, LoggedInUser text) AS $$
    SELECT w.WorkstationId, w.LastConnect, w.LastStatus, w.LastUpdate, lower(w.WorkstationId::text), w.StationName,
           w.StationName, w.MachineName, w.DNSName, w.IpAddress, w.LastKnownIpAddress, w.Protocol, w.SerialNumber, w.HostCRC,
           w.HostVersion, w.OperatingSystem, w.MacAddress, w.HostCaps, w.GpxFlags, w.SessionId, w.TrialExp, w.ExtensionTags,
           w.IsKnownGateway, w.IsManaged, w.IsRunning, w.IsSharedSecret, w.LastStatusIsControlConnection,
           coalesce(bool_or(c.IsEncrypted), false), coalesce(bool_or(m.RC), false), coalesce(bool_or(m.CL), false),
           coalesce(bool_or(m.FT), false), coalesce(bool_or(m.RP), false), coalesce(bool_or(m.AD), false), coalesce(bool_or(m.CH), false),
           count(DISTINCT c.Id)::integer, p.HostMaxAccess, p.SessionMaxAccess,
           EXISTS (SELECT 1 FROM PrxActiveRecording r WHERE r.WorkstationId = w.WorkstationId),
           coalesce(bool_or(NOT c.IsInbound), false), w.Transience, w.InheritPermissions, min(c.StartTime), w.LoggedInUser
    FROM PrxWorkstation w
         LEFT JOIN PrxActiveHostConnection c ON c.WorkstationId = w.WorkstationId
         LEFT JOIN PrxActiveMaster m ON m.HostKey = lower(w.WorkstationId::text)
         CROSS JOIN LATERAL GetHostPermission(ptokenid, w.WorkstationId, NULL) p
    WHERE w.HostType = 1
    GROUP BY w.WorkstationId, p.HostMaxAccess, p.SessionMaxAccess;
$$ LANGUAGE sql STABLE;

-- The hosts of a group (all hosts when none) that pass the filters, one page of them.
CREATE OR REPLACE FUNCTION GetHostByGroup(pgroupid uuid, ptokenid integer, pusercategory integer, ppagenumber integer, prowsperpage integer,
    psortexpression text, pstationname text, pmachinename text, phostversion text, pipaddress text, phoststatus smallint, perrorcode text,
    plastconnectstarttime timestamp, plastconnectendtime timestamp, ploggedinuser text, pworkstationid uuid, precidentityid integer,
    pfilterstatus text)
RETURNS TABLE (HostId uuid, LastConnect timestamp, LastStatus bigint, LastUpdate timestamp, HostKey text, StationName text,
               DisplayName text, MachineName text, DNSName text, IpAddress text, LastKnownIpAddress text, Protocol text, SerialNumber text,
               HostCRC integer, HostVersion text, OperatingSystem text, MacAddress text, HostCaps integer, GpxFlags integer,
               SessionId integer, TrialExp integer, ExtensionTags bytea, IsKnownGateway boolean, IsManaged boolean, IsRunning boolean,
               IsSharedSecret boolean, LastStatusIsControlConnection boolean, IsEncrypted boolean, RemoteControl boolean,
               Clipboard boolean, FileTransfer boolean, RemotePrinting boolean, RemoteManagement boolean, Chat boolean,
               ConnCount integer, HostMaxAccess integer, SessionMaxAccess integer, IsRec boolean, IsRev boolean, Transience integer,
               InheritPermissions boolean, StartTime timestamp, LoggedInUser text, Total integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT h.* FROM prx_host_rows($3) h
         WHERE ($4 IS NULL OR h.HostId IN (SELECT m.HostId FROM PrxGroupMember m WHERE m.GroupId = $4))
           AND ($5 IS NULL OR h.StationName ILIKE ''%'' || $5 || ''%'')
           AND ($6 IS NULL OR h.MachineName ILIKE ''%'' || $6 || ''%'')
           AND ($7 IS NULL OR h.HostVersion ILIKE ''%'' || $7 || ''%'')
           AND ($8 IS NULL OR h.IpAddress ILIKE ''%'' || $8 || ''%'')
           AND ($9 IS NULL OR h.LastConnect >= $9) AND ($10 IS NULL OR h.LastConnect <= $10)
           AND ($11 IS NULL OR h.LoggedInUser ILIKE ''%'' || $11 || ''%'')
           AND ($12 IS NULL OR h.HostId = $12)
           AND ($13 IS NULL OR $13 = '''' OR ($13 = ''connected'') = (h.ConnCount > 0))',
        psortexpression, ARRAY['stationname', 'machinename', 'ipaddress', 'hostversion', 'lastconnect', 'lastupdate', 'conncount', 'operatingsystem'], 'total')
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), ptokenid, pgroupid, pstationname, pmachinename, phostversion,
          pipaddress, plastconnectstarttime, plastconnectendtime, ploggedinuser, pworkstationid, lower(pfilterstatus);
END $$ LANGUAGE plpgsql STABLE;

-- One host by id, key or station name.
CREATE OR REPLACE FUNCTION GetHost(ptokenid integer, pusercategory integer, phostid uuid, phostkey text, pstationname text)
RETURNS TABLE (HostId uuid, LastConnect timestamp, LastStatus bigint, LastUpdate timestamp, HostKey text, StationName text,
               DisplayName text, MachineName text, DNSName text, IpAddress text, LastKnownIpAddress text, Protocol text, SerialNumber text,
               HostCRC integer, HostVersion text, OperatingSystem text, MacAddress text, HostCaps integer, GpxFlags integer,
               SessionId integer, TrialExp integer, ExtensionTags bytea, IsKnownGateway boolean, IsManaged boolean, IsRunning boolean,
               IsSharedSecret boolean, LastStatusIsControlConnection boolean, IsEncrypted boolean, RemoteControl boolean,
               Clipboard boolean, FileTransfer boolean, RemotePrinting boolean, RemoteManagement boolean, Chat boolean,
               ConnCount integer, HostMaxAccess integer, SessionMaxAccess integer, IsRec boolean, IsRev boolean, Transience integer,
               InheritPermissions boolean, StartTime timestamp, LoggedInUser text, Total integer) AS $$
    SELECT h.*, (count(*) OVER ())::integer FROM prx_host_rows(ptokenid) h
    WHERE (phostid IS NULL OR h.HostId = phostid) AND (phostkey IS NULL OR h.HostKey = lower(phostkey))
      AND (pstationname IS NULL OR lower(h.StationName) = lower(pstationname))
    ORDER BY h.StationName;
$$ LANGUAGE sql STABLE;

-- ---------------------------------------------------------------------------------------------
-- Sessions (recordings)
-- ---------------------------------------------------------------------------------------------

CREATE OR REPLACE FUNCTION prx_session_rows(ptokenid integer)
RETURNS TABLE (SessionId uuid, WorkstationId uuid, HostKey text, StationName text, Transience integer, GroupStationName text,
               IpAddress text, WorkstationUser text, GatewayId uuid, StartedBy text, StartedByAuthority text, StartTime timestamp,
               RecordingFile text, Duration numeric, SizeBytes bigint, ExtensionTag text, FileTypeVersion bigint, MachineName text,
               MaxExtentsHeight integer, MaxExtentsWidth integer, DisplayMode integer, SessionMaxAccess integer) AS $$
    SELECT s.SessionId, s.WorkstationId, lower(s.WorkstationId::text), coalesce(w.StationName, ''), w.Transience,
           coalesce(w.StationName, ''), coalesce(w.IpAddress, ''), s.WorkstationUser, s.GatewayId, s.StartedBy, s.StartedByAuthority,
           s.StartTime, s.RecordingFile, s.Duration, s.SizeBytes, coalesce(s.ExtensionTag, ''), s.FileTypeVersion, coalesce(w.MachineName, ''),
           s.MaxExtentsHeight, s.MaxExtentsWidth, s.DisplayMode, p.SessionMaxAccess
    FROM PrxSession s LEFT JOIN PrxWorkstation w ON w.WorkstationId = s.WorkstationId
         CROSS JOIN LATERAL GetHostPermission(ptokenid, s.WorkstationId, NULL) p;
$$ LANGUAGE sql STABLE;

-- Durations are stored in milliseconds; StartRecDuration and EndRecDuration are seconds.
CREATE OR REPLACE FUNCTION GetUserSession(ptokenid integer, pusercategory integer, ppagenumber integer, prowsperpage integer,
    psortexpression text, pstationname text, pmachinename text, pstarttime timestamp, pendtime timestamp, pstartrecduration integer,
    pendrecduration integer, pstartedby text, pstartedbyauthority text, pworkstationuser text, psessionid text, pworkstationid text)
RETURNS TABLE (SessionId uuid, WorkstationId uuid, HostKey text, StationName text, Transience integer, GroupStationName text,
               IpAddress text, WorkstationUser text, GatewayId uuid, StartedBy text, StartedByAuthority text, StartTime timestamp,
               RecordingFile text, Duration numeric, SizeBytes bigint, ExtensionTag text, FileTypeVersion bigint, MachineName text,
               MaxExtentsHeight integer, MaxExtentsWidth integer, DisplayMode integer, SessionMaxAccess integer, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT s.* FROM prx_session_rows($3) s
         WHERE ($4 IS NULL OR s.StationName ILIKE ''%'' || $4 || ''%'')
           AND ($5 IS NULL OR s.MachineName ILIKE ''%'' || $5 || ''%'')
           AND ($6 IS NULL OR s.StartTime >= $6) AND ($7 IS NULL OR s.StartTime <= $7)
           AND ($8 IS NULL OR s.Duration >= $8 * 1000) AND ($9 IS NULL OR s.Duration <= $9 * 1000)
           AND ($10 IS NULL OR s.StartedBy ILIKE ''%'' || $10 || ''%'')
           AND ($11 IS NULL OR lower(s.StartedByAuthority) = lower($11))
           AND ($12 IS NULL OR s.WorkstationUser ILIKE ''%'' || $12 || ''%'')
           AND (coalesce($13, '''') = '''' OR s.SessionId::text = lower($13))
           AND (coalesce($14, '''') = '''' OR s.WorkstationId::text = lower($14))',
        psortexpression, ARRAY['starttime', 'stationname', 'machinename', 'startedby', 'workstationuser', 'duration', 'sizebytes'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), ptokenid, pstationname, pmachinename, pstarttime, pendtime,
          pstartrecduration, pendrecduration, pstartedby, pstartedbyauthority, pworkstationuser, psessionid, pworkstationid;
END $$ LANGUAGE plpgsql STABLE;

CREATE OR REPLACE FUNCTION GetUserSessionById(psessionid uuid)
RETURNS TABLE (SessionId uuid, WorkstationId uuid, HostKey text, StationName text, Transience integer, GroupStationName text,
               IpAddress text, WorkstationUser text, GatewayId uuid, StartedBy text, StartedByAuthority text, StartTime timestamp,
               RecordingFile text, Duration numeric, SizeBytes bigint, ExtensionTag text, FileTypeVersion bigint, MachineName text,
               MaxExtentsHeight integer, MaxExtentsWidth integer, DisplayMode integer, SessionMaxAccess integer, TotalCount integer) AS $$
    SELECT s.*, 1 FROM prx_session_rows(NULL) s WHERE s.SessionId = psessionid;
$$ LANGUAGE sql STABLE;

-- An empty workstation id gives every session.
CREATE OR REPLACE FUNCTION GetAllSessionId(pworkstationid text) RETURNS TABLE (SessionId uuid) AS $$
    SELECT s.SessionId FROM PrxSession s
    WHERE coalesce(pworkstationid, '') = '' OR s.WorkstationId::text = lower(pworkstationid)
    ORDER BY s.StartTime;
$$ LANGUAGE sql STABLE;

-- ---------------------------------------------------------------------------------------------
-- Configuration, components, PIM and gateway settings, licensing
-- ---------------------------------------------------------------------------------------------

-- One key, or all of them when none is given.
CREATE OR REPLACE FUNCTION GetConfiguration(pconfigkey text) RETURNS TABLE (ConfigKey text, ConfigValue text) AS $$
    SELECT c.ConfigKey::text, coalesce(c.ConfigValue, '') FROM PrxConfiguration c
    WHERE pconfigkey IS NULL OR c.ConfigKey = pconfigkey ORDER BY c.ConfigKey;
$$ LANGUAGE sql STABLE;

-- The local network addresses and exceptions, and the gateway's trusted device list.
CREATE OR REPLACE FUNCTION GetNetworkConfiguration() RETURNS TABLE (ConfigKey text, ConfigValue text) AS $$
    SELECT c.ConfigKey::text, coalesce(c.ConfigValue, '') FROM PrxConfiguration c
    WHERE c.ConfigKey IN ('LocalNetworkAddresses', 'LocalNetworkAddressExceptions')
    UNION ALL
    SELECT g.SettingName::text, coalesce(g.SettingValue, '') FROM PrxGatewaySetting g WHERE g.SettingName = 'TrustedDeviceList';
$$ LANGUAGE sql STABLE;

-- The configuration keys that start with the prefix, for the readers below.
CREATE OR REPLACE FUNCTION PrxConfigurationByPrefix(pprefix text) RETURNS TABLE (ConfigKey text, ConfigValue text) AS $$
    SELECT c.ConfigKey::text, coalesce(c.ConfigValue, '') FROM PrxConfiguration c WHERE c.ConfigKey ILIKE pprefix || '%' ORDER BY c.ConfigKey;
$$ LANGUAGE sql STABLE;

-- The host-on-demand keys (named Hod...).
CREATE OR REPLACE FUNCTION GetHodConfiguration() RETURNS TABLE (ConfigKey text, ConfigValue text) AS $$
    SELECT * FROM PrxConfigurationByPrefix('Hod');
$$ LANGUAGE sql STABLE;

-- The access port keys (named Access...).
CREATE OR REPLACE FUNCTION GetAccessConfiguration() RETURNS TABLE (ConfigKey text, ConfigValue text) AS $$
    SELECT * FROM PrxConfigurationByPrefix('Access');
$$ LANGUAGE sql STABLE;

-- The components' root addresses (the PIM settings named ...Root...).
CREATE OR REPLACE FUNCTION GetRootUrlConfiguration() RETURNS TABLE (ConfigKey text, ConfigValue text) AS $$
    SELECT p.SettingName::text, coalesce(p.SettingValue, '') FROM PrxPIMSetting p WHERE p.SettingName ILIKE '%Root%' ORDER BY p.SettingName;
$$ LANGUAGE sql STABLE;

-- The web console keys (named WebConsole...).
CREATE OR REPLACE FUNCTION GetWebConsoleConfiguration() RETURNS TABLE (ConfigKey text, ConfigValue text) AS $$
    SELECT * FROM PrxConfigurationByPrefix('WebConsole');
$$ LANGUAGE sql STABLE;

-- Adds the key or sets its value.
CREATE OR REPLACE FUNCTION UpdateConfig(pconfigkey text, pconfigvalue text) RETURNS void AS $$
    INSERT INTO PrxConfiguration (ConfigKey, ConfigValue) VALUES (pconfigkey, pconfigvalue)
    ON CONFLICT (ConfigKey) DO UPDATE SET ConfigValue = EXCLUDED.ConfigValue;
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION GetOperatingMode() RETURNS SETOF text AS $$
    SELECT c.ConfigValue FROM PrxConfiguration c WHERE c.ConfigKey = 'OperatingMode';
$$ LANGUAGE sql STABLE;

-- Licence checks: no licence can be had here, so both answer 0 (not licensed).
CREATE OR REPLACE FUNCTION IsHodLicensed() RETURNS SETOF integer AS $$
    SELECT 0;
$$ LANGUAGE sql IMMUTABLE;

CREATE OR REPLACE FUNCTION IsModLicensed() RETURNS SETOF integer AS $$
    SELECT 0;
$$ LANGUAGE sql IMMUTABLE;

CREATE OR REPLACE FUNCTION GetComponent()
RETURNS TABLE (ComponentId uuid, ComponentType smallint, ServerName text, RunAs text, ComponentVersion text, InstallDate timestamp,
               InstalledBy text, PIMAPIKey text) AS $$
    SELECT c.ComponentId, c.ComponentType, coalesce(c.ServerName, ''), coalesce(c.RunAs, ''), coalesce(c.ComponentVersion, ''),
           coalesce(c.InstallDate, '1899-12-30'), coalesce(c.InstalledBy, ''), coalesce(c.PIMAPIKey, '')::text
    FROM PrxComponent c ORDER BY c.ComponentType, c.ServerName;
$$ LANGUAGE sql STABLE;

-- One PIM setting, or all when none is named.
CREATE OR REPLACE FUNCTION GetPIMSetting(psettingname text) RETURNS TABLE (SettingName text, SettingValue text) AS $$
    SELECT p.SettingName::text, coalesce(p.SettingValue, '') FROM PrxPIMSetting p
    WHERE psettingname IS NULL OR p.SettingName = psettingname ORDER BY p.SettingName;
$$ LANGUAGE sql STABLE;

-- The gateways of a farm share their settings: the gateway id is handed back as given.
CREATE OR REPLACE FUNCTION GetGatewaySetting(pgatewayid uuid, psettingname text)
RETURNS TABLE (GatewayId uuid, SettingName text, SettingValue text) AS $$
    SELECT pgatewayid, g.SettingName::text, coalesce(g.SettingValue, '') FROM PrxGatewaySetting g
    WHERE psettingname IS NULL OR g.SettingName = psettingname ORDER BY g.SettingName;
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION SetGatewaySetting(pgatewayid uuid, psettingname text, psettingvalue text) RETURNS SETOF integer AS $$
    INSERT INTO PrxGatewaySetting (SettingName, SettingValue) VALUES (psettingname, psettingvalue)
    ON CONFLICT (SettingName) DO UPDATE SET SettingValue = EXCLUDED.SettingValue;
    SELECT 1;
$$ LANGUAGE sql;

-- The tab and group of a setting only place it on the settings pages.
CREATE OR REPLACE FUNCTION UpdateGatewaySetting(pgatewayid uuid, ptabname text, pgroupname text, psettingname text, psettingvalue text)
RETURNS void AS $$
    SELECT SetGatewaySetting(pgatewayid, psettingname, psettingvalue);
$$ LANGUAGE sql;

-- ---------------------------------------------------------------------------------------------
-- Hosted subscriptions
-- ---------------------------------------------------------------------------------------------

CREATE OR REPLACE FUNCTION GetHostedSubscription(ppagenumber integer, prowsperpage integer, psortexpression text, psubscriptionname text)
RETURNS TABLE (SubscriptionName text, ConcurrentUserLimit integer, ManagedHostLimit integer, LogoUploaded boolean, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT s.SubscriptionName, s.ConcurrentUserLimit, s.ManagedHostLimit, s.Logo IS NOT NULL AS LogoUploaded
         FROM PrxHostedSubscription s WHERE $3 IS NULL OR s.SubscriptionName ILIKE ''%'' || $3 || ''%''',
        psortexpression, ARRAY['subscriptionname', 'concurrentuserlimit', 'managedhostlimit', 'logouploaded'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), psubscriptionname;
END $$ LANGUAGE plpgsql STABLE;

CREATE OR REPLACE FUNCTION GetHostedSubscriptionLogo(psubscriptionname text) RETURNS TABLE (SubscriptionName text, Logo bytea) AS $$
    SELECT s.SubscriptionName, s.Logo FROM PrxHostedSubscription s WHERE s.SubscriptionName = psubscriptionname;
$$ LANGUAGE sql STABLE;

-- Adds the subscription or sets its limits.
CREATE OR REPLACE FUNCTION SetHostedSubscription(psubscriptionname text, pconcurrentuserlimit integer, pmanagedhostlimit integer)
RETURNS SETOF integer AS $$
    INSERT INTO PrxHostedSubscription (SubscriptionName, ConcurrentUserLimit, ManagedHostLimit)
    VALUES (psubscriptionname, coalesce(pconcurrentuserlimit, 0), coalesce(pmanagedhostlimit, 0))
    ON CONFLICT (SubscriptionName) DO UPDATE SET ConcurrentUserLimit = EXCLUDED.ConcurrentUserLimit, ManagedHostLimit = EXCLUDED.ManagedHostLimit;
    SELECT 1;
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION SetHostedSubscriptionLogo(psubscriptionname text, plogo bytea) RETURNS SETOF integer AS $$
BEGIN
    UPDATE PrxHostedSubscription SET Logo = plogo WHERE SubscriptionName = psubscriptionname;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'Subscription % does not exist', psubscriptionname;
    END IF;
    RETURN NEXT 1;
END $$ LANGUAGE plpgsql;

CREATE OR REPLACE FUNCTION DeleteHostedSubscription(psubscriptionname text) RETURNS void AS $$
    DELETE FROM PrxHostedSubscription WHERE SubscriptionName = psubscriptionname;
$$ LANGUAGE sql;

-- ---------------------------------------------------------------------------------------------
-- Alert trigger rules and their parameters (ParamType 'Condition', 'ExtraCondition' or 'Action')
-- ---------------------------------------------------------------------------------------------

CREATE OR REPLACE FUNCTION GetTriggerRule(ppagenumber integer, prowsperpage integer, psortexpression text, pruleid uuid, pisenabled boolean,
    pgatewaycollection integer, peventflags integer, pactionname text)
RETURNS TABLE (RuleId uuid, IsEnabled boolean, GatewayCollection integer, EventFlags integer, ActionName text, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT r.RuleId, r.IsEnabled, r.GatewayCollection, r.EventFlags, r.ActionName FROM PrxTriggerRule r
         WHERE ($3 IS NULL OR r.RuleId = $3) AND ($4 IS NULL OR r.IsEnabled = $4) AND ($5 IS NULL OR r.GatewayCollection = $5)
           AND ($6 IS NULL OR r.EventFlags & $6 <> 0) AND ($7 IS NULL OR r.ActionName = $7)',
        psortexpression, ARRAY['actionname', 'gatewaycollection', 'eventflags', 'isenabled'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), pruleid, pisenabled, pgatewaycollection, peventflags, pactionname;
END $$ LANGUAGE plpgsql STABLE;

CREATE OR REPLACE FUNCTION GetTriggerRuleById(pruleid uuid)
RETURNS TABLE (RuleId uuid, IsEnabled boolean, GatewayCollection integer, EventFlags integer, ActionName text) AS $$
    SELECT r.RuleId, r.IsEnabled, r.GatewayCollection, r.EventFlags, r.ActionName FROM PrxTriggerRule r WHERE r.RuleId = pruleid;
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION prx_trigger_params(pruleid uuid, pparamtype text) RETURNS TABLE (RuleId uuid, ParamName text, ParamValue text) AS $$
    SELECT p.RuleId, p.ParamName, p.ParamValue FROM PrxTriggerParam p WHERE p.RuleId = pruleid AND p.ParamType = pparamtype ORDER BY p.ParamName;
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetTriggerParam(pruleid uuid) RETURNS TABLE (RuleId uuid, ParamName text, ParamValue text) AS $$
    SELECT * FROM prx_trigger_params(pruleid, 'Condition');
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetTriggerParamEx(pruleid uuid) RETURNS TABLE (RuleId uuid, ParamName text, ParamValue text) AS $$
    SELECT * FROM prx_trigger_params(pruleid, 'ExtraCondition');
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetTriggerAction(pruleid uuid) RETURNS TABLE (RuleId uuid, ParamName text, ParamValue text) AS $$
    SELECT * FROM prx_trigger_params(pruleid, 'Action');
$$ LANGUAGE sql STABLE;

-- The writers answer the number of rows changed.
CREATE OR REPLACE FUNCTION InsertTriggerRule(pruleid uuid, pisenabled boolean, pgatewaycollection integer, peventflags integer, pactionname text)
RETURNS SETOF integer AS $$
    INSERT INTO PrxTriggerRule (RuleId, IsEnabled, GatewayCollection, EventFlags, ActionName)
    VALUES (pruleid, pisenabled, pgatewaycollection, peventflags, pactionname) RETURNING 1;
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION UpdateTriggerRule(pruleid uuid, pisenabled boolean, pgatewaycollection integer, peventflags integer, pactionname text)
RETURNS SETOF integer AS $$
    WITH u AS (UPDATE PrxTriggerRule SET IsEnabled = pisenabled, GatewayCollection = pgatewaycollection, EventFlags = peventflags,
        ActionName = pactionname WHERE RuleId = pruleid RETURNING 1)
    SELECT count(*)::integer FROM u;
$$ LANGUAGE sql;

-- A rule goes with its parameters.
CREATE OR REPLACE FUNCTION DeleteTriggerRule(pruleid uuid) RETURNS SETOF integer AS $$
    DELETE FROM PrxTriggerParam WHERE RuleId = pruleid;
    WITH d AS (DELETE FROM PrxTriggerRule WHERE RuleId = pruleid RETURNING 1) SELECT count(*)::integer FROM d;
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION InsertTriggerParam(pruleid uuid, pparamtype text, pparamname text, pparamvalue text) RETURNS SETOF integer AS $$
    INSERT INTO PrxTriggerParam (RuleId, ParamType, ParamName, ParamValue)
    SELECT r.RuleId, pparamtype, pparamname, coalesce(pparamvalue, '') FROM PrxTriggerRule r WHERE r.RuleId = pruleid RETURNING 1;
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION UpdateTriggerParam(pruleid uuid, pparamtype text, pparamname text, pparamvalue text) RETURNS SETOF integer AS $$
    WITH u AS (UPDATE PrxTriggerParam SET ParamValue = coalesce(pparamvalue, '')
        WHERE RuleId = pruleid AND ParamType = pparamtype AND ParamName = pparamname RETURNING 1)
    SELECT count(*)::integer FROM u;
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION DeleteTriggerParam(pruleid uuid, pparamtype text, pparamname text) RETURNS SETOF integer AS $$
    WITH d AS (DELETE FROM PrxTriggerParam WHERE RuleId = pruleid AND ParamType = pparamtype AND ParamName = pparamname RETURNING 1)
    SELECT count(*)::integer FROM d;
$$ LANGUAGE sql;

-- ---------------------------------------------------------------------------------------------
-- Reports: events, connections, recordings and licence events, between StartTime and EndTime
-- ---------------------------------------------------------------------------------------------

-- EventType is a comma-separated list of event type numbers; an empty EventType, Protocol or
-- Port filters nothing.
CREATE OR REPLACE FUNCTION GetEventData(ppagenumber integer, prowsperpage integer, psortexpression text, pclientuser text,
    pclientuserauthority text, pclientipaddress text, pstarttime timestamp, pendtime timestamp, pconnectionstatus boolean,
    pstationname text, peventtype text, pprotocol text, pport text)
RETURNS TABLE (EventId uuid, ClientWksId text, ClientAppId text, ClientAddress text, ClientUser text, ClientUserAuthority text,
               ProcessId uuid, StartTime timestamp, ConnectTime timestamp, EndTime timestamp, Duration bigint, MasterUser text,
               ConnectionStatus smallint, EventType smallint, StationName text, HostId uuid, MachineName text, Protocol text, Port text,
               HostIpAddress text, UserCategory integer, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT e.EventId, e.ClientWksId, e.ClientAppId, e.ClientAddress, e.ClientUser, e.ClientUserAuthority, e.ProcessId, e.StartTime,
                e.ConnectTime, e.EndTime, e.Duration, e.MasterUser, e.ConnectionStatus, e.EventType, e.StationName, e.HostId,
                e.MachineName, e.Protocol, e.Port, e.HostIpAddress, e.UserCategory
         FROM PrxEventData e
         WHERE ($3 IS NULL OR e.ClientUser ILIKE ''%'' || $3 || ''%'') AND ($4 IS NULL OR lower(e.ClientUserAuthority) = lower($4))
           AND ($5 IS NULL OR e.ClientAddress LIKE $5 || ''%'') AND ($6 IS NULL OR e.StartTime >= $6) AND ($7 IS NULL OR e.StartTime <= $7)
           AND ($8 IS NULL OR (e.ConnectionStatus <> 0) = $8) AND ($9 IS NULL OR e.StationName ILIKE ''%'' || $9 || ''%'')
           AND (coalesce($10, '''') = '''' OR e.EventType::text IN (SELECT prx_list($10)))
           AND (coalesce($11, '''') = '''' OR lower(e.Protocol) = lower($11)) AND (coalesce($12, '''') = '''' OR e.Port = $12)',
        psortexpression, ARRAY['starttime', 'clientuser', 'clientaddress', 'stationname', 'eventtype', 'duration', 'protocol', 'port'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), pclientuser, pclientuserauthority, pclientipaddress,
          pstarttime, pendtime, pconnectionstatus, pstationname, peventtype, pprotocol, pport;
END $$ LANGUAGE plpgsql STABLE;

CREATE OR REPLACE FUNCTION GetConnectionData(ppagenumber integer, prowsperpage integer, psortexpression text, pclientuser text,
    pclientuserauthority text, pclientipaddress text, pstarttime timestamp, pendtime timestamp, pconnectionstatus smallint,
    papplicationname text)
RETURNS TABLE (ClientWksId text, ClientAppId text, ClientAddress text, ClientUser text, ClientUserAuthority text, BeginTime timestamp,
               AuthTime timestamp, EndTime timestamp, ConnectionStatus boolean, ApplicationName text, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT c.ClientWksId, c.ClientAppId, c.ClientAddress, c.ClientUser, c.ClientUserAuthority, c.BeginTime, c.AuthTime, c.EndTime,
                c.ConnectionStatus, c.ApplicationName
         FROM PrxConnectionData c
         WHERE ($3 IS NULL OR c.ClientUser ILIKE ''%'' || $3 || ''%'') AND ($4 IS NULL OR lower(c.ClientUserAuthority) = lower($4))
           AND ($5 IS NULL OR c.ClientAddress LIKE $5 || ''%'') AND ($6 IS NULL OR c.BeginTime >= $6) AND ($7 IS NULL OR c.BeginTime <= $7)
           AND ($8 IS NULL OR c.ConnectionStatus = ($8 <> 0)) AND (coalesce($9, '''') = '''' OR c.ApplicationName ILIKE ''%'' || $9 || ''%'')',
        psortexpression, ARRAY['begintime', 'clientuser', 'clientaddress', 'applicationname', 'endtime', 'authtime'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), pclientuser, pclientuserauthority, pclientipaddress,
          pstarttime, pendtime, pconnectionstatus, papplicationname;
END $$ LANGUAGE plpgsql STABLE;

CREATE OR REPLACE FUNCTION GetRecordingEvent(ppagenumber integer, prowsperpage integer, psortexpression text, pclientuser text,
    pclientuserauthority text, pstarttime timestamp, pendtime timestamp, pstationname text, phostipaddress text)
RETURNS TABLE (RecordingId bigint, RecordingDetailId bigint, RecordingFile text, FileExtension text, StationName text, MachineName text,
               Protocol text, HostIpAddress text, ClientAddress text, ClientUser text, ClientUserAuthority text, EventId integer,
               AuditTime timestamp, SessionId text, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT r.RecordingId, r.RecordingDetailId, r.RecordingFile, r.FileExtension, r.StationName, r.MachineName, r.Protocol,
                r.HostIpAddress, r.ClientAddress, r.ClientUser, r.ClientUserAuthority, r.EventId, r.AuditTime, r.SessionId
         FROM PrxRecordingEvent r
         WHERE ($3 IS NULL OR r.ClientUser ILIKE ''%'' || $3 || ''%'') AND ($4 IS NULL OR lower(r.ClientUserAuthority) = lower($4))
           AND ($5 IS NULL OR r.AuditTime >= $5) AND ($6 IS NULL OR r.AuditTime <= $6)
           AND ($7 IS NULL OR r.StationName ILIKE ''%'' || $7 || ''%'') AND ($8 IS NULL OR r.HostIpAddress LIKE $8 || ''%'')',
        psortexpression, ARRAY['audittime', 'clientuser', 'stationname', 'hostipaddress', 'recordingfile', 'eventid'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), pclientuser, pclientuserauthority, pstarttime, pendtime,
          pstationname, phostipaddress;
END $$ LANGUAGE plpgsql STABLE;

CREATE OR REPLACE FUNCTION GetLicenseEvent(ppagenumber integer, prowsperpage integer, psortexpression text, pclientuser text,
    pclientuserauthority text, pclientipaddress text, pstarttime timestamp, pendtime timestamp, peventid integer)
RETURNS TABLE (LicenseEventId bigint, GatewayId uuid, ProcessId uuid, LicenseExceedTime timestamp, EventId integer, ClientWksId text,
               ClientAppId text, ClientAddress text, ClientUser text, ClientUserAuthority text, TargetType text, MiscInfo text,
               MiscMessage text, UserCategory integer, MaxLicenseCount integer, UserCategoryName text, StationName text,
               WorkStationId text, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT l.LicenseEventId, l.GatewayId, l.ProcessId, l.LicenseExceedTime, l.EventId, l.ClientWksId, l.ClientAppId, l.ClientAddress,
                l.ClientUser, l.ClientUserAuthority, l.TargetType, l.MiscInfo, l.MiscMessage, l.UserCategory, l.MaxLicenseCount,
                coalesce(l.UserCategory::text, '''') AS UserCategoryName, l.StationName, l.WorkStationId
         FROM PrxLicenseEvent l
         WHERE ($3 IS NULL OR l.ClientUser ILIKE ''%'' || $3 || ''%'') AND ($4 IS NULL OR lower(l.ClientUserAuthority) = lower($4))
           AND ($5 IS NULL OR l.ClientAddress LIKE $5 || ''%'') AND ($6 IS NULL OR l.LicenseExceedTime >= $6)
           AND ($7 IS NULL OR l.LicenseExceedTime <= $7) AND ($8 IS NULL OR l.EventId = $8)',
        psortexpression, ARRAY['licenseexceedtime', 'clientuser', 'clientaddress', 'eventid', 'stationname', 'targettype'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), pclientuser, pclientuserauthority, pclientipaddress,
          pstarttime, pendtime, peventid;
END $$ LANGUAGE plpgsql STABLE;

-- The audit is written straight to the report tables here; there is no failover table to fold in.
CREATE OR REPLACE FUNCTION AuditTransform() RETURNS void AS $$
$$ LANGUAGE sql;

-- Drops the report rows older than AuditTime.
CREATE OR REPLACE FUNCTION CleanupAudit(paudittime timestamp) RETURNS void AS $$
    DELETE FROM PrxEventData WHERE StartTime < paudittime;
    DELETE FROM PrxConnectionData WHERE BeginTime < paudittime;
    DELETE FROM PrxRecordingEvent WHERE AuditTime < paudittime;
    DELETE FROM PrxLicenseEvent WHERE LicenseExceedTime < paudittime;
$$ LANGUAGE sql;

-- ---------------------------------------------------------------------------------------------
-- Live state. HostKey is the host's workstation id as lower-case text. A token sees the hosts it
-- has host rights on (every host when no token is given), and the recordings of the hosts it has
-- session rights on.
-- ---------------------------------------------------------------------------------------------

CREATE OR REPLACE FUNCTION prx_token_sees(ptokenid integer, phostkey text, psessions boolean) RETURNS boolean AS $$
    SELECT ptokenid IS NULL OR EXISTS (
        SELECT 1 FROM PrxWorkstation w CROSS JOIN LATERAL GetHostPermission(ptokenid, w.WorkstationId, NULL) p
        WHERE lower(w.WorkstationId::text) = lower(phostkey)
          AND CASE WHEN psessions THEN p.SessionMaxAccess ELSE p.HostMaxAccess END <> 0);
$$ LANGUAGE sql STABLE;

-- The masters (users controlling a host) with the host they control.
CREATE OR REPLACE FUNCTION GetActiveHostView(ptokenid integer, ppagenumber integer, prowsperpage integer, psortexpression text)
RETURNS TABLE (Hostkey text, Masterkey text, AuthenticatedUser text, MasterUser text, EncryptionDescription text, MasterName text,
               Protocol text, RC boolean, CL boolean, FT boolean, RP boolean, AD boolean, CH boolean, IsEncrypted boolean,
               HasInputControl boolean, HostName text, HostMachineName text, HostIpAddress text, HostProtocol text, StartTime timestamp,
               UserCategory integer, Id uuid, GatewayId uuid, ApplicationName text, IpAddress text, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT m.HostKey AS Hostkey, m.MasterKey AS Masterkey, m.AuthenticatedUser, m.MasterUser, m.EncryptionDescription,
                m.MachineName AS MasterName, m.Protocol, m.RC, m.CL, m.FT, m.RP, m.AD, m.CH, m.IsEncrypted, m.HasInputControl,
                coalesce(w.StationName, '''') AS HostName, coalesce(w.MachineName, '''') AS HostMachineName,
                coalesce(h.IpAddress, w.IpAddress, '''') AS HostIpAddress, coalesce(h.Protocol, w.Protocol, '''') AS HostProtocol,
                m.StartTime, coalesce(m.UserCategory, 0) AS UserCategory, m.Id, m.GatewayId, m.ApplicationName, m.IpAddress
         FROM PrxActiveMaster m LEFT JOIN PrxWorkstation w ON lower(w.WorkstationId::text) = lower(m.HostKey)
              LEFT JOIN PrxActiveHost h ON lower(h.HostKey) = lower(m.HostKey)
         WHERE prx_token_sees($3, m.HostKey, false)',
        psortexpression, ARRAY['starttime', 'hostname', 'masteruser', 'mastername', 'authenticateduser', 'applicationname', 'protocol'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), ptokenid;
END $$ LANGUAGE plpgsql STABLE;

-- Clients and masters as one list; ClientIdentityId and MasterIdentityId keep to one user's.
CREATE OR REPLACE FUNCTION prx_client_rows(pclientidentityid integer, pmasteridentityid integer)
RETURNS TABLE (ClientKey text, TargetKey text, ClientName text, ApplicationName text, ClientUser text, AuthenticatedUser text,
               AuthenticationMethod text, MachineName text, IpAddress text, Protocol text, StartTime timestamp, ClientTarget text,
               RC boolean, CL boolean, FT boolean, RP boolean, AD boolean, CH boolean, IE boolean, IC boolean, ProcessId uuid, Id uuid,
               GatewayId uuid, UserCategory integer, IRP boolean, RecStartTime timestamp, IdentityId integer, ConcurrentId uuid,
               ConnectionType text, HostKey text) AS $$
    SELECT c.ClientKey, c.TargetKey, c.ClientName, c.ApplicationName, c.ClientUser, c.AuthenticatedUser, c.AuthenticationMethod,
           c.MachineName, c.IpAddress, c.Protocol, c.StartTime, c.ClientTarget, c.RC, c.CL, c.FT, c.RP, c.AD, c.CH, c.IE, c.IC,
           c.ProcessId, c.Id, c.GatewayId, c.UserCategory, c.IRP, c.RecStartTime, c.IdentityId, c.ConcurrentId,
           CASE WHEN c.IRP THEN 'RecordingPlayback' ELSE 'ActiveClient' END, c.TargetKey
    FROM PrxActiveClient c WHERE pclientidentityid IS NULL OR c.IdentityId = pclientidentityid
    UNION ALL
    SELECT m.MasterKey, m.HostKey, coalesce(w.StationName, ''), m.ApplicationName, m.MasterUser, m.AuthenticatedUser, m.AuthPackageName,
           m.MachineName, m.IpAddress, m.Protocol, m.StartTime, coalesce(w.StationName, ''), m.RC, m.CL, m.FT, m.RP, m.AD, m.CH,
           m.IsEncrypted, m.HasInputControl, m.ProcessId, m.Id, m.GatewayId, coalesce(m.UserCategory, 0), false, NULL::timestamp,
           m.IdentityId, m.ConcurrentId, 'ActiveMaster', m.HostKey
    FROM PrxActiveMaster m LEFT JOIN PrxWorkstation w ON lower(w.WorkstationId::text) = lower(m.HostKey)
    WHERE pmasteridentityid IS NULL OR m.IdentityId = pmasteridentityid;
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetActiveClientView(ppagenumber integer, prowsperpage integer, psortexpression text, pclientidentityid integer,
    pmasteridentityid integer)
RETURNS TABLE (ClientKey text, TargetKey text, ClientName text, ApplicationName text, ClientUser text, AuthenticatedUser text,
               AuthenticationMethod text, MachineName text, IpAddress text, Protocol text, StartTime timestamp, ClientTarget text,
               RC boolean, CL boolean, FT boolean, RP boolean, AD boolean, CH boolean, IE boolean, IC boolean, ProcessId uuid, Id uuid,
               GatewayId uuid, UserCategory integer, IRP boolean, RecStartTime timestamp, IdentityId integer, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT r.ClientKey, r.TargetKey, r.ClientName, r.ApplicationName, r.ClientUser, r.AuthenticatedUser, r.AuthenticationMethod,
                r.MachineName, r.IpAddress, r.Protocol, r.StartTime, r.ClientTarget, r.RC, r.CL, r.FT, r.RP, r.AD, r.CH, r.IE, r.IC,
                r.ProcessId, r.Id, r.GatewayId, r.UserCategory, r.IRP, r.RecStartTime, r.IdentityId
         FROM prx_client_rows($3, $4) r',
        psortexpression, ARRAY['starttime', 'clientuser', 'clientname', 'applicationname', 'machinename', 'ipaddress', 'authenticateduser'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), pclientidentityid, pmasteridentityid;
END $$ LANGUAGE plpgsql STABLE;

CREATE OR REPLACE FUNCTION GetActiveClientById(pclientid uuid)
RETURNS TABLE (Id uuid, GatewayId uuid, ProcessId uuid, ApplicationName text, ClientKey text, EncryptionDescription text, ClientUser text,
               IpAddress text, MachineName text, AuthenticatedUser text, AuthenticationMethod text, Protocol text, Port integer,
               IsEncrypted boolean, StartTime timestamp, IdentityId integer, IpAddressSortable text, UserCategory integer) AS $$
    SELECT c.Id, c.GatewayId, c.ProcessId, c.ApplicationName, c.ClientKey, c.EncryptionDescription, c.ClientUser, c.IpAddress,
           c.MachineName, c.AuthenticatedUser, c.AuthenticationMethod, c.Protocol, c.Port, c.IsEncrypted, c.StartTime, c.IdentityId,
           c.IpAddress, c.UserCategory
    FROM PrxActiveClient c WHERE c.Id = pclientid;
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetActiveRecordingView(ptokenid integer, ppagenumber integer, prowsperpage integer, psortexpression text,
    phostkey text, precidentityid integer)
RETURNS TABLE (Id uuid, GatewayId uuid, HostKey text, StationName text, HostIpAddress text, WorkstationUser text, ClientIpAddress text,
               ApplicationName text, StartedBy text, SessionKey uuid, RecordingFile text, StartTime timestamp, RelativeStopTime numeric,
               RecordingStatus integer, ExtensionTag text, IdentityId integer, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT r.Id, r.GatewayId, r.HostKey, coalesce(w.StationName, '''') AS StationName, coalesce(w.IpAddress, '''') AS HostIpAddress,
                r.WorkstationUser, r.ClientIpAddress, r.ApplicationName, r.StartedBy,
                coalesce(r.SessionKey, ''00000000-0000-0000-0000-000000000000'') AS SessionKey, r.RecordingFile, r.StartTime,
                r.RelativeStopTime, r.RecordingStatus, r.ExtensionTag, r.IdentityId
         FROM PrxActiveRecording r LEFT JOIN PrxWorkstation w ON w.WorkstationId = r.WorkstationId
         WHERE prx_token_sees($3, r.WorkstationId::text, true) AND ($4 IS NULL OR lower(r.HostKey) = lower($4))
           AND ($5 IS NULL OR r.IdentityId = $5)',
        psortexpression, ARRAY['starttime', 'stationname', 'startedby', 'workstationuser', 'recordingfile', 'applicationname'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), ptokenid, phostkey, precidentityid;
END $$ LANGUAGE plpgsql STABLE;

CREATE OR REPLACE FUNCTION GetActiveRecordingById(precordingid uuid)
RETURNS TABLE (Id uuid, GatewayId uuid, ProcessId uuid, HostKey text, WorkstationId uuid, WorkstationUser text, SessionKey uuid,
               SessionBased boolean, RecordingFile text, StartTime timestamp, RelativeStopTime numeric, RecordingStatus integer,
               StartedBy text, ClientIpAddress text, ApplicationName text, ExtensionTag text, IdentityId integer,
               ClientIpAddressSortable text, StationName text) AS $$
    SELECT r.Id, r.GatewayId, r.ProcessId, r.HostKey, r.WorkstationId, r.WorkstationUser, r.SessionKey, r.SessionBased, r.RecordingFile,
           r.StartTime, r.RelativeStopTime, r.RecordingStatus, r.StartedBy, r.ClientIpAddress, r.ApplicationName, r.ExtensionTag,
           r.IdentityId, r.ClientIpAddress, coalesce(w.StationName, '')
    FROM PrxActiveRecording r LEFT JOIN PrxWorkstation w ON w.WorkstationId = r.WorkstationId WHERE r.Id = precordingid;
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION prx_active_host_rows()
RETURNS TABLE (Id uuid, GatewayId uuid, HostKey text, EncryptionDescription text, IpAddress text, Protocol text, Port integer,
               IsEncrypted boolean, InputControlId uuid, EnumService smallint, StartTime timestamp, IpAddressSortable text,
               StationName text) AS $$
    SELECT h.Id, h.GatewayId, h.HostKey, h.EncryptionDescription, h.IpAddress, h.Protocol, h.Port, h.IsEncrypted, h.InputControlId,
           h.EnumService, h.StartTime, h.IpAddress, coalesce(w.StationName, '')
    FROM PrxActiveHost h LEFT JOIN PrxWorkstation w ON lower(w.WorkstationId::text) = lower(h.HostKey);
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetActiveHostById(phostid uuid)
RETURNS TABLE (Id uuid, GatewayId uuid, HostKey text, EncryptionDescription text, IpAddress text, Protocol text, Port integer,
               IsEncrypted boolean, InputControlId uuid, EnumService smallint, StartTime timestamp, IpAddressSortable text,
               StationName text) AS $$
    SELECT * FROM prx_active_host_rows() h WHERE h.Id = phostid;
$$ LANGUAGE sql STABLE;

-- The services (one row each) a host is running.
CREATE OR REPLACE FUNCTION GetActiveHostServices(phostkey text)
RETURNS TABLE (Id uuid, GatewayId uuid, HostKey text, EncryptionDescription text, IpAddress text, Protocol text, Port integer,
               IsEncrypted boolean, InputControlId uuid, EnumService smallint, StartTime timestamp, IpAddressSortable text,
               StationName text) AS $$
    SELECT * FROM prx_active_host_rows() h WHERE lower(h.HostKey) = lower(phostkey) ORDER BY h.StartTime;
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetActiveMasterById(pmasterid uuid)
RETURNS TABLE (Id uuid, GatewayId uuid, ProcessId uuid, ApplicationName text, MasterId bigint, HostKey text, MasterKey text,
               EncryptionDescription text, MasterUser text, IpAddress text, MachineName text, AuthenticatedUser text, Protocol text,
               Port integer, IsEncrypted boolean, HasInputControl boolean, EnumService smallint, StartTime timestamp, UserCategory integer,
               SessionKey text, AuthPackageName text, IdentityId integer, IpAddressSortable text, StationName text) AS $$
    SELECT m.Id, m.GatewayId, m.ProcessId, m.ApplicationName, m.MasterId, m.HostKey, m.MasterKey, m.EncryptionDescription, m.MasterUser,
           m.IpAddress, m.MachineName, m.AuthenticatedUser, m.Protocol, m.Port, m.IsEncrypted, m.HasInputControl, m.EnumService,
           m.StartTime, coalesce(m.UserCategory, 0), m.SessionKey, m.AuthPackageName, m.IdentityId, m.IpAddress,
           coalesce(w.StationName, '')
    FROM PrxActiveMaster m LEFT JOIN PrxWorkstation w ON lower(w.WorkstationId::text) = lower(m.HostKey) WHERE m.Id = pmasterid;
$$ LANGUAGE sql STABLE;

-- The services one master (client key and process) uses on the hosts the token sees.
CREATE OR REPLACE FUNCTION GetActiveMasterServices(ptokenid integer, pclientkey text, pprocessid uuid)
RETURNS TABLE (Id uuid, GatewayId uuid, ProcessId uuid, ApplicationName text, MasterId bigint, HostKey text, MasterKey text,
               EncryptionDescription text, MasterUser text, IpAddress text, MachineName text, AuthenticatedUser text, Protocol text,
               Port integer, IsEncrypted boolean, HasInputControl boolean, EnumService smallint, StartTime timestamp, UserCategory integer,
               SessionKey text, AuthPackageName text, IdentityId integer, IpAddressSortable text) AS $$
    SELECT m.Id, m.GatewayId, m.ProcessId, m.ApplicationName, m.MasterId, m.HostKey, m.MasterKey, m.EncryptionDescription, m.MasterUser,
           m.IpAddress, m.MachineName, m.AuthenticatedUser, m.Protocol, m.Port, m.IsEncrypted, m.HasInputControl, m.EnumService,
           m.StartTime, m.UserCategory, m.SessionKey, m.AuthPackageName, m.IdentityId, m.IpAddress
    FROM PrxActiveMaster m
    WHERE (pclientkey IS NULL OR m.MasterKey = pclientkey) AND (pprocessid IS NULL OR m.ProcessId = pprocessid)
      AND prx_token_sees(ptokenid, m.HostKey, false)
    ORDER BY m.StartTime;
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION prx_host_connection_rows()
RETURNS TABLE (Id uuid, GatewayId uuid, WorkstationId uuid, HostName text, EncryptionDescription text, IpAddress text, Protocol text,
               Port integer, IsEncrypted boolean, IsControlConnection boolean, IsConnected boolean, IsInbound boolean, HostStatus bigint,
               StartTime timestamp, Transience integer, IpAddressSortable text) AS $$
    SELECT c.Id, c.GatewayId, c.WorkstationId, c.HostName, c.EncryptionDescription, c.IpAddress, c.Protocol, c.Port, c.IsEncrypted,
           c.IsControlConnection, c.IsConnected, c.IsInbound, c.HostStatus, c.StartTime, w.Transience, c.IpAddress
    FROM PrxActiveHostConnection c LEFT JOIN PrxWorkstation w ON w.WorkstationId = c.WorkstationId;
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetActiveHostConnectionById(phostid uuid, piscontrolconnection boolean)
RETURNS TABLE (Id uuid, GatewayId uuid, WorkstationId uuid, HostName text, EncryptionDescription text, IpAddress text, Protocol text,
               Port integer, IsEncrypted boolean, IsControlConnection boolean, IsConnected boolean, IsInbound boolean, HostStatus bigint,
               StartTime timestamp, Transience integer, IpAddressSortable text) AS $$
    SELECT * FROM prx_host_connection_rows() c
    WHERE c.WorkstationId = phostid AND (piscontrolconnection IS NULL OR c.IsControlConnection = piscontrolconnection);
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetActiveHostConnectionView(ptokenid integer, piscontrolconnection boolean, ppagenumber integer,
    prowsperpage integer, psortexpression text)
RETURNS TABLE (Id uuid, GatewayId uuid, WorkstationId uuid, HostName text, EncryptionDescription text, IpAddress text, Protocol text,
               Port integer, IsEncrypted boolean, IsControlConnection boolean, IsConnected boolean, IsInbound boolean, HostStatus bigint,
               StartTime timestamp, Transience integer, IpAddressSortable text, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT c.* FROM prx_host_connection_rows() c
         WHERE ($3 IS NULL OR c.IsControlConnection = $3) AND prx_token_sees($4, c.WorkstationId::text, false)',
        psortexpression, ARRAY['starttime', 'hostname', 'ipaddress', 'protocol', 'port'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), piscontrolconnection, ptokenid;
END $$ LANGUAGE plpgsql STABLE;

-- Licensed users with the kinds of connection they hold: recording playback, master (remote
-- control) client, other gateway client, web console, remote control of a host.
CREATE OR REPLACE FUNCTION GetConcurrentUser(ppagenumber integer, prowsperpage integer, psortexpression text)
RETURNS TABLE (ConcurrentId uuid, GatewayId uuid, IpAddress text, AuthenticatedUser text, UserCategory integer, LicenseCount integer,
               StartTime timestamp, WorkstationId uuid, PRP boolean, PMC boolean, PGW boolean, PWC boolean, PRC boolean, HostCount integer,
               IdentityId integer, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT u.ConcurrentId, u.GatewayId, u.IpAddress, u.AuthenticatedUser, u.UserCategory, u.LicenseCount, u.StartTime, u.WorkstationId,
                coalesce(bool_or(r.ConnectionType = ''RecordingPlayback''), false) AS PRP,
                coalesce(bool_or(r.ConnectionType = ''ActiveClient'' AND r.ApplicationName LIKE ''%Master''), false) AS PMC,
                coalesce(bool_or(r.ConnectionType = ''ActiveClient'' AND r.ApplicationName NOT LIKE ''%Master''
                                 AND r.ApplicationName NOT LIKE ''%Console''), false) AS PGW,
                coalesce(bool_or(r.ConnectionType = ''ActiveClient'' AND r.ApplicationName LIKE ''%Console''), false) AS PWC,
                coalesce(bool_or(r.ConnectionType = ''ActiveMaster''), false) AS PRC,
                count(DISTINCT r.HostKey) FILTER (WHERE r.ConnectionType = ''ActiveMaster'')::integer AS HostCount, u.IdentityId
         FROM PrxConcurrentUser u LEFT JOIN prx_client_rows(NULL, NULL) r ON r.ConcurrentId = u.ConcurrentId
         GROUP BY u.ConcurrentId',
        psortexpression, ARRAY['starttime', 'authenticateduser', 'ipaddress', 'usercategory', 'licensecount', 'hostcount'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage);
END $$ LANGUAGE plpgsql STABLE;

CREATE OR REPLACE FUNCTION GetConcurrentUserById(pconcurrentid uuid)
RETURNS TABLE (ConcurrentId uuid, GatewayId uuid, IpAddress text, AuthenticatedUser text, UserCategory integer, LicenseCount integer,
               StartTime timestamp, WorkstationId uuid, TokenId integer, GatewayDataServices integer, MasterConnectionServices integer,
               HasInputControl boolean) AS $$
    SELECT u.ConcurrentId, u.GatewayId, u.IpAddress, u.AuthenticatedUser, u.UserCategory, u.LicenseCount, u.StartTime, u.WorkstationId,
           u.TokenId,
           (SELECT count(*) FROM PrxActiveClient c WHERE c.ConcurrentId = u.ConcurrentId)::integer,
           (SELECT count(*) FROM PrxActiveMaster m WHERE m.ConcurrentId = u.ConcurrentId)::integer,
           EXISTS (SELECT 1 FROM PrxActiveMaster m WHERE m.ConcurrentId = u.ConcurrentId AND m.HasInputControl)
    FROM PrxConcurrentUser u WHERE u.ConcurrentId = pconcurrentid;
$$ LANGUAGE sql STABLE;

-- The connections of one licensed user, with the user's counts of gateway data services and
-- input controls on every row.
CREATE OR REPLACE FUNCTION GetConcurrentUserDetail(pconcurrentid uuid, ppagenumber integer, prowsperpage integer, psortexpression text,
    pclientidentityid integer, pmasteridentityid integer)
RETURNS TABLE (ConcurrentId uuid, GatewayId uuid, IpAddress text, AuthenticatedUser text, UserCategory integer, LicenseCount integer,
               StartTime timestamp, ClientWorkstationId uuid, ApplicationName text, HostKey text, ProcessId uuid, Id uuid, AppGroup text,
               RC boolean, CL boolean, FT boolean, RP boolean, AD boolean, CH boolean, IE boolean, IC boolean, ClientKey text,
               StationName text, ConnectionType text, IRP boolean, RecStartTime timestamp, IdentityId integer,
               TotalDataServiceCount integer, TotalInputControlCount integer, TotalCount integer) AS $$
BEGIN
    RETURN QUERY EXECUTE prx_paged(
        'SELECT u.ConcurrentId, r.GatewayId, r.IpAddress, r.AuthenticatedUser, r.UserCategory, u.LicenseCount, r.StartTime,
                u.WorkstationId AS ClientWorkstationId, r.ApplicationName, r.HostKey, r.ProcessId, r.Id, r.ConnectionType AS AppGroup,
                r.RC, r.CL, r.FT, r.RP, r.AD, r.CH, r.IE, r.IC, r.ClientKey, r.ClientName AS StationName, r.ConnectionType, r.IRP,
                r.RecStartTime, r.IdentityId,
                (count(*) FILTER (WHERE r.ConnectionType = ''ActiveClient'') OVER ())::integer AS TotalDataServiceCount,
                (count(*) FILTER (WHERE r.IC) OVER ())::integer AS TotalInputControlCount
         FROM PrxConcurrentUser u JOIN prx_client_rows($4, $5) r ON r.ConcurrentId = u.ConcurrentId
         WHERE u.ConcurrentId = $3',
        psortexpression, ARRAY['starttime', 'stationname', 'applicationname', 'connectiontype'])
    USING prx_limit(prowsperpage), prx_offset(ppagenumber, prowsperpage), pconcurrentid, pclientidentityid, pmasteridentityid;
END $$ LANGUAGE plpgsql STABLE;

-- ---------------------------------------------------------------------------------------------
-- Gateways (the gateway service components), their login protocols and statistics
-- ---------------------------------------------------------------------------------------------

CREATE OR REPLACE FUNCTION GetGateway(pgatewayid uuid)
RETURNS TABLE (GatewayId uuid, ServerName text, RunAs text, GatewayVersion text) AS $$
    SELECT c.ComponentId, coalesce(c.ServerName, ''), coalesce(c.RunAs, ''), coalesce(c.ComponentVersion, '')
    FROM PrxComponent c WHERE c.ComponentType = 0 AND (pgatewayid IS NULL OR c.ComponentId = pgatewayid);
$$ LANGUAGE sql STABLE;

-- Each gateway with each protocol it listens on, in the order of the protocol table.
CREATE OR REPLACE FUNCTION GetLoginGateway()
RETURNS TABLE (GatewayId uuid, ServerName text, IsEnabled boolean, ProtocolName text, Port integer, ProtcolOrder integer) AS $$
    SELECT c.ComponentId, coalesce(c.ServerName, ''), coalesce(p.ProtocolStatus, 0) <> 0, p.ProtocolName::text,
           coalesce(p.ActualPort, p.StartupPort, 0), (row_number() OVER (PARTITION BY c.ComponentId ORDER BY p.ProtocolName))::integer
    FROM PrxComponent c CROSS JOIN PrxGatewayProtStatus p
    WHERE c.ComponentType = 0
    ORDER BY c.ServerName, 6;
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION GetGatewayStats() RETURNS TABLE (SettingDesc text, SettingValue text, SortOrder integer) AS $$
    SELECT d, v::text, o FROM (VALUES
        ('Number of managed hosts', (SELECT count(*) FROM PrxWorkstation WHERE IsManaged AND HostType = 1), 1),
        ('Number of active hosts', (SELECT count(*) FROM PrxActiveHost), 2),
        ('Number of active clients', (SELECT count(*) FROM PrxActiveClient), 3),
        ('Number of active masters', (SELECT count(*) FROM PrxActiveMaster), 4),
        ('Number of concurrent users', (SELECT count(*) FROM PrxConcurrentUser), 5),
        ('Number of active recordings', (SELECT count(*) FROM PrxActiveRecording), 6)) AS s (d, v, o)
    ORDER BY o;
$$ LANGUAGE sql STABLE;
