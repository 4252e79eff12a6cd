/*
 * Keeps gateway passwords as generic-password items in the macOS keychain. The gateway address is
 * the service, the username is the account, and the password is stored as UTF-8 bytes. Saving
 * replaces any existing item and then sets a readable description and label on it.
 */
using System;
using Security;

using Proxy.Mono.Master.CommonMaster;

namespace Proxy.Mono.Mac.Master
{
    public class PasswordStorageAppleKeyChain : IPasswordStorage
    {
        public PasswordStorageAppleKeyChain()
        {
        }

        /// <summary>
        /// A missing item yields an empty password rather than an error; any other keychain status
        /// throws.
        /// </summary>
        public void LoadPassword(string GatewayAddress, string Username, out string Password)
        {
            Password = "";

            SecStatusCode statusCode = SecKeyChain.FindGenericPassword(GatewayAddress, Username, out byte[] passwordBuf);
            if (statusCode == SecStatusCode.Success)
            {
                Password = System.Text.Encoding.UTF8.GetString(passwordBuf);
            }
            else if (statusCode != SecStatusCode.ItemNotFound)
            {
                throw new System.Exception(string.Format("Error getting password from keychain: {0}", statusCode.ToString()));
            }
        }

        public void SavePassword(string GatewayAddress, string Username, string Password)
        {
            // Removing first keeps AddGenericPassword from failing on a duplicate item when a
            // password is already stored.
            RemovePassword(GatewayAddress, Username);


            SecStatusCode statusCode;
            byte[] passwordBuf = System.Text.Encoding.UTF8.GetBytes(Password);
            statusCode = SecKeyChain.AddGenericPassword(GatewayAddress, Username, passwordBuf);

            if (statusCode != SecStatusCode.Success)
            {
                throw new Exception(string.Format("Unable to save password to keychain: {0}", statusCode.ToString()));
            }

            SecRecord record = new SecRecord(SecKind.GenericPassword);
            record.Service = GatewayAddress;
            record.Account = Username;

            // Looks up the item just added so its description and label can be set. The password
            // is already saved by this point, so these steps only add descriptive text.
            SecRecord queried = SecKeyChain.QueryAsRecord(record, out statusCode);

            if (queried != null)
            {
                SecRecord newRecord = new SecRecord();
                newRecord.Description = $"{strings.BrandName} Gateway password";
                newRecord.Label = $"{GatewayAddress} ({Username})";
                statusCode = SecKeyChain.Update(record, newRecord);
            }
        }

        public void RemovePassword(string GatewayAddress, string Username)
        {
            // The status is not checked, so removing an item that does not exist passes silently.
            SecStatusCode statusCode = SecKeyChain.Remove(new SecRecord(SecKind.GenericPassword) { Service = GatewayAddress, Account = Username });
        }
    }
}
