using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using System.Security.Principal;
using Proxy.Log;
using ProxyInterface;
using ProxyIdentityManager.Models;

namespace ProxyIdentityManager.Controllers
{
	///-------------------------------------------------------------------------------
	///	<summary>
	///	View/edit this Identity Manager instance's settings
	///	</summary>
	///-------------------------------------------------------------------------------

	[Authorize]
	public class SettingsController : ApplicationController
	{
        ///-------------------------------------------------------------------------------
        ///	<summary>
        ///	Get an HTML file that is displayed to the user
        ///	</summary>
        ///-------------------------------------------------------------------------------

        public ActionResult	Index()
		{
			//	Make sure we're initialized

			CheckInitialization();

			// The message and error banners start hidden and are only shown when access is denied
			// or TempData carries a message from a prior post.
			ViewBag.MessageDisplay = string.Empty;
			ViewBag.MessageClass = "invisible";

			SettingUIModelCollection uiModelCol = new SettingUIModelCollection();

			//	Check to see if we have settings access

			if (HasSettingsAccess)
			{
                // The collection is only built once per session, so edits made through
                // UpdatePIMSetting survive reloads until Apply or Cancel clears it.
                if (HttpContext.Session["UIModelCollection"] == null)
                {
                    UIProperties targetSetting = null;
                    SettingsModel settingsModel = SettingsModel.InitializeSettingsFromDatabase();

                    // Each entry's value is read from the database snapshot through its
                    // UIProperties getter, and every entry starts unmodified.
                    foreach (string settingName in Settings.PIMSettingProperties.Keys)
                    {
                        targetSetting = Settings.PIMSettingProperties[settingName];

                        uiModelCol.Add(new SettingUIModel()
                        {
                            SettingName = settingName,
                            UIProps = targetSetting,
                            SettingValue = targetSetting.UIGetProp(settingsModel),
                            SettingDataType = targetSetting.UIDataType,
                            HasEditPermission = HasSettingsAccess,
                            IsModified = false
                        });
                    }

                    HttpContext.Session["UIModelCollection"] = uiModelCol;
                }
            }
			else
			{
                // Users without access get an empty collection, so the view shows no settings and
                // the Apply button stays hidden.
                HttpContext.Session["UIModelCollection"] = uiModelCol;

                ViewBag.MessageClass = "alert alert-danger";
				ViewBag.MessageDisplay = "Access not allowed";
			}

			ViewBag.ErrorMessage = string.Empty;
			ViewBag.ErrorClass = "invisible";

			// TempData survives the redirect from Apply or Cancel and is consumed by this read.
			if (TempData["ErrorMessage"] != null)
			{
				ViewBag.ErrorClass = "alert alert-danger";
				ViewBag.ErrorMessage = TempData["ErrorMessage"];
			}

			if (TempData["MessageDisplay"] != null)
			{
				ViewBag.MessageDisplay = TempData["MessageDisplay"];
				ViewBag.MessageClass = TempData["MessageClass"];
			}
			
            // Apply is offered only while at least one entry in the session collection is marked
            // modified.
            ViewBag.DisplayApply = ((SettingUIModelCollection)HttpContext.Session["UIModelCollection"]).Where(p => p.IsModified).Count() > 0;

			return View((SettingUIModelCollection)(HttpContext.Session["UIModelCollection"]));
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdatePIMSetting(string settingName, string settingValue, string displayName)
        {
            try
            {
                // Names are checked against the known setting table before anything else, so
                // posted names outside that table never reach the session model.
                if (!Settings.PIMSettingProperties.ContainsKey(settingName))
                    throw new ApplicationException(@"Invalid setting name provided to update Identity Manager setting.");

                UIProperties targetSetting = Settings.PIMSettingProperties[settingName];

                //  Check value "settingValue" based on the data type of the setting.
                bool containsReservedChars = CheckValueByDataType(targetSetting.UIDataType, displayName, ref settingValue);

                // A missing collection means the session expired or was cleared by Apply or Cancel
                // after the page loaded.
                SettingUIModelCollection uiModelCol = (SettingUIModelCollection)(HttpContext.Session["UIModelCollection"]);

                if (uiModelCol == null)
                {
                    throw new ApplicationException(string.Format(@"Could not find session state for setting '{0}'; session timed out.", displayName));
                }

                SettingUIModel settingToUpdate = uiModelCol.Where(p => p.SettingName.Equals(settingName)).FirstOrDefault();
                if (settingToUpdate == null)
                {
                    throw new ApplicationException(string.Format(@"Could not find setting for '{0}'.", displayName));
                }

                //  This setting exists - so update its value in the session state model.
                SettingUIModel settingModel = settingToUpdate;

                // URI values were already decoded inside CheckValueByDataType; string values are
                // decoded here.
                if (containsReservedChars)
                {
                    settingValue = SiteManager.DecodeInput(settingValue);  //  Proxy decode the input.
                }

                // Posting an unchanged value leaves IsModified as it was, so a setting changed and
                // then restored still counts as modified.
                if (!settingModel.SettingValue.Equals(settingValue))  //  Only update if the value was modified.
                {
                    settingModel.SettingValue = settingValue;
                    settingModel.IsModified = true;
                }

                HttpContext.Session["UIModelCollection"] = uiModelCol;

            }
            catch (Exception e)
            {
                LogManager.SymeVio.WriteWarning(@"UpdatePIMSetting, error updating seting with name: " + displayName);
                LogManager.SymeVio.WriteException(e);
                // Errors are returned through TempData rather than the JSON result, so they only
                // appear on the next Index load.
                TempData["ErrorMessage"] = e.Message;
            }

            // The caller always gets an empty JSON result, whether the update succeeded or failed.
            return JsonEmptyResult();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult ApplyPIMSetting()
        {
            bool recycledAppPool = false;

            try
            {
                //  Initialize settings model with database.
                SettingsModel settingModel = SettingsModel.InitializeSettingsFromDatabase();

                //  Go through all of the unified settings collection and find all settings that have been modified.
                //  Apply these modifications to the settings model.
                SettingUIModelCollection modifiedSettingsCollection = (SettingUIModelCollection)HttpContext.Session["UIModelCollection"];
                // Only modified entries are written onto a fresh database snapshot, so unchanged
                // settings keep their stored values.
                foreach (SettingUIModel setting in modifiedSettingsCollection)
                {
                    if (setting.IsModified)
                    {
                        setting.UIProps.UIPutProp(settingModel, setting.SettingValue); //  Saves setting value to settings model.
                    }
                }

                // The session copy is dropped before the write, so a failed write still discards
                // the pending edits.
                HttpContext.Session["UIModelCollection"] = null;  //  Reset the UIModelCollection as we are replacing it with the new collection.

                //  Write settings model to database.
                settingModel.WriteSettingsToDatabase();

                //  Auto-restart app pool.
                recycledAppPool = ProxyOnDemandManagerHelper.RecycleThisApplicationPool(); 
            }
            catch (Exception e)
            {
                LogManager.SymeVio.WriteWarning(@"ApplyPIMSetting, error applying PIM Settings");
                LogManager.SymeVio.WriteException(e);
                TempData["ErrorMessage"] = e.Message;
            }

            //  If the app pool was re-cycled, to automatically apply settings, then inform the user with an appropriate message.
            if (recycledAppPool)
                TempData["MessageDisplay"] = "Modified settings have been applied. Identity Manager is restarting and will be available shortly.  You can log in again after a brief wait.";
            else
                TempData["MessageDisplay"] = "Modified settings have been applied, but Identity Manager could not be automatically restarted.  Please recycle this application pool using IIS Manager to have settings changes take effect.";

            // The apply message is set even when the try block failed; the error shows in the
            // separate error banner.
            TempData["MessageClass"] = "alert alert-warning";

            //  Clear the session identity and log the user out
            HttpContext.Session.Clear();
            // The session is cleared and the cookie sign-out runs on every outcome, so the user
            // must sign in again after any apply attempt.
            this.Request.GetOwinContext().Authentication.SignOut("Cookies");
            return Redirect(GlobalState.StartupConfiguration.IdentityManagerRoot);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult CancelPIMSetting()
        {
            try
            {
                // Dropping the session collection discards unapplied edits; Index rebuilds it from
                // the database.
                HttpContext.Session["UIModelCollection"] = null;
            }
            catch (Exception e)
            {
                LogManager.SymeVio.WriteWarning(@"ApplyPIMSetting, error applying PIM Settings");
                LogManager.SymeVio.WriteException(e);
                TempData["ErrorMessage"] = e.Message;
            }

            return RedirectToAction("Index");
        }

        /// <summary>
        /// Throws ApplicationException when the value does not fit its type. Returns true when the
        /// caller should decode the value.
        /// </summary>
        private bool CheckValueByDataType(UIDataType uiDataType, string settingName, ref string settingValue)
        {
            bool containsReservedChars = false;

            if (uiDataType == UIDataType.isBoolean)
            {
                //  Check if "settingValue" is able to be parsed to a boolean value.
                if (!Boolean.TryParse(settingValue, out bool boolValue))
                    throw new ApplicationException(string.Format(@"Invalid setting value {0} provided to update setting name {1}.",
                            settingValue, settingName));
            }
            else if (uiDataType == UIDataType.isNumeric)
            {
                //  Check if "settingValue" is able to be parsed to a numeric (int) value.
                if (!int.TryParse(settingValue, out int intValue))
                    throw new ApplicationException(string.Format(@"Invalid setting value {0} provided to update setting name {1}.",
                            settingValue, settingName));
            }
            else if (uiDataType == UIDataType.isURI)
            {
                // For URIs the value is decoded here, before validation, and only here.
                settingValue = SiteManager.DecodeInput(settingValue);  //  Proxy decode the input.

                if (string.IsNullOrEmpty(settingValue))
                    throw new ApplicationException(string.Format(@"Please enter a value for ""{0}""", settingName));

                // Requires an http or https scheme followed by at least one character that is not
                // a quote, space, comma, semicolon, angle bracket, parenthesis, at sign, square
                // bracket or backslash.
                string uriRegex = @"^(http|https)://[^" + Regex.Escape("[") + "\" ,;<>()@\\]\\\\]+$";

                if (!Regex.IsMatch(settingValue, uriRegex))
                    throw new ApplicationException(string.Format(@"""{0}"" cannot contain the following " +
                            @"characters: ""( )"",;<>@[\]"". Please provide a value in http://<server> or https://<server> format.", settingName));

                //  Add trailing slash to end of URL value.
                if (settingValue.Last() != '/')
                    settingValue = settingValue + '/';
            }
            else if (uiDataType == UIDataType.isString)
            {
                // Strings are not validated; they are only marked so that the caller decodes them.
                containsReservedChars = true;   //  Allow input value to be Proxy Html and Regular Url encoded.
            }

            return containsReservedChars;
        }
    }
}
