-- Farm database schema, run by DatabaseInstaller for both install and upgrade.
-- Every statement leaves what is already there in place, so an older schema gets what it lacks
-- and an installed one stays as it is. The schema version and the secret certificate
-- thumbprint come in as parameters.

CREATE TABLE IF NOT EXISTS PrxConfiguration (
    ConfigKey varchar(128) NOT NULL PRIMARY KEY,
    ConfigValue text
);

CREATE TABLE IF NOT EXISTS PrxComponent (
    ComponentId uuid NOT NULL,
    ComponentType smallint NOT NULL,
    ServerName varchar(256),
    RunAs varchar(256),
    ComponentVersion varchar(64),
    InstallDate timestamp,
    InstalledBy varchar(256),
    PIMAPIKey varchar(256),
    PRIMARY KEY (ComponentId, ComponentType)
);

CREATE TABLE IF NOT EXISTS PrxPIMSetting (
    SettingName varchar(128) NOT NULL PRIMARY KEY,
    SettingValue text
);

CREATE TABLE IF NOT EXISTS PrxGatewaySetting (
    SettingName varchar(128) NOT NULL PRIMARY KEY,
    SettingValue text
);

CREATE TABLE IF NOT EXISTS PrxGatewayProtStatus (
    ProtocolName varchar(32) NOT NULL PRIMARY KEY,
    ActualPort integer,
    StartupPort integer,
    PrimaryAddress varchar(256),
    FullAddress varchar(1024),
    ListenerAddressBindings text,
    ProtocolStatus integer
);

-- The gateway's protocols ("SSL", "TCP", ...) as the installer and the configuration checker set them.
CREATE TABLE IF NOT EXISTS PrxGatewayProtocol (
    ProtocolName varchar(32) NOT NULL PRIMARY KEY,
    Enabled boolean NOT NULL DEFAULT false,
    Port integer NOT NULL DEFAULT 0,
    ServerAccessMode integer NOT NULL DEFAULT 0,
    ServerAccessModeHost integer NOT NULL DEFAULT 0,
    ServerRestrictions text NOT NULL DEFAULT '',
    ServerRestrictionsHost text NOT NULL DEFAULT ''
);

-- The gateway's SSL certificate: one row, CertificateId 1.
CREATE TABLE IF NOT EXISTS PrxGatewayCertificate (
    CertificateId smallint NOT NULL PRIMARY KEY,
    CertificateFQDN varchar(256),
    Thumbprint varchar(128),
    CreationDate timestamp,
    ExpirationDate timestamp,
    CertificatePassword text,
    CertificateType varchar(32),
    CertificateData bytea
);

-- The schema compatibility version each component's installer must find.
INSERT INTO PrxConfiguration (ConfigKey, ConfigValue) VALUES
    ('CompatibleVersionGateway', '1003706'),
    ('CompatibleVersionWebConsole', '1003706'),
    ('CompatibleVersionIdentityManager', '1003516')
ON CONFLICT (ConfigKey) DO UPDATE SET ConfigValue = EXCLUDED.ConfigValue;

-- The settings the components read and fill in once they know their addresses.
INSERT INTO PrxPIMSetting (SettingName, SettingValue) VALUES
    ('IdentityManagerRoot', ''),
    ('WebConsoleRootInternal', ''),
    ('WebConsoleRootExternal', '')
ON CONFLICT (SettingName) DO NOTHING;

INSERT INTO PrxGatewaySetting (SettingName, SettingValue) VALUES
    ('GatewaySpecifierInternal', ''),
    ('GatewaySpecifierExternal', ''),
    ('TrustedDeviceList', '')
ON CONFLICT (SettingName) DO NOTHING;

-- An empty thumbprint keeps the one already stored.
INSERT INTO PrxConfiguration (ConfigKey, ConfigValue) VALUES ('SecretCertThumbprint', @__SECRETCERTTHUMBPRINT)
ON CONFLICT (ConfigKey) DO UPDATE SET ConfigValue = EXCLUDED.ConfigValue WHERE EXCLUDED.ConfigValue <> '';

INSERT INTO PrxConfiguration (ConfigKey, ConfigValue) VALUES ('SchemaVersion', @SchemaVersion)
ON CONFLICT (ConfigKey) DO UPDATE SET ConfigValue = EXCLUDED.ConfigValue;
