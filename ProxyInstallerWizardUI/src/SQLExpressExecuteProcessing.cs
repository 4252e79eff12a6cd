/*
 * Runs after a bundle package executes and removes the BUILTIN\Users login from a freshly
 * installed SQL Express instance. It uses the server, instance and authentication settings held in
 * the model given to the constructor. Any other package or result is only logged.
 */
using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using ProxyDbHelper;
using Proxy.Log;


namespace ProxyInstallerWizardUI
{
    public class SQLExpressExecuteProcessing : IPackageSpecificExecuteProcessing
    {
        private IGWSystemInstallationModel model;

        public SQLExpressExecuteProcessing(IGWSystemInstallationModel Model)
        {
            model = Model;
        }

        #region IPackageSpecificExecuteProcessing Members

        public void PostExecute(string PackageId, Result ExecuteResult)
        {
            LogManager.SymeVio.WriteInfo("SQLExpressExecuteProcessing.PostExecute: {0} {1}", PackageId, ExecuteResult);
            try
            {
                // Only Result.None on the "sqlexpress" package is treated as a completed install;
                // any other result leaves the logins untouched.
                if ((PackageId == "sqlexpress") && (ExecuteResult == Result.None))
                {
                    //SQL express just installed - remove BUILTIN\Users if it exists
                    Util.RemoveBuiltinUsersLogin(model.Sql.SqlServerAndInstance, model.Sql.authType, model.Sql.authUsername, model.Sql.authPassword);
                }
            }
            catch (Exception e)
            {
                LogManager.SymeVio.WriteException(e);
                // The original exception is logged first. The rethrown exception carries only its
                // message and does not hold the original as an inner exception.
                throw new Exception(string.Format("Unable to remove BUILTIN\\Users login from local SQL Express installation: {0}", e.Message));
            }
        }

        #endregion
    }
}
