using System;
using System.Collections.Generic;

namespace ProxyIdentityManager
{
    /// <summary>
    /// How one setting shows on the settings screen and how it is read from and written to a
    /// SettingsModel.
    /// </summary>
    public class UIProperties
    {
        public string UIName { get; set; }
        public string UIDescription { get; set; }
        public UIDataType UIDataType { get; set; }
        public Func<SettingsModel, string> UIGetProp { get; set; }
        public Action<SettingsModel, string> UIPutProp { get; set; }
    }

    /// <summary>
    /// One row of the settings screen; the session keeps the edited rows until Apply or Cancel.
    /// </summary>
    public class SettingUIModel
    {
        public string SettingName { get; set; }
        public UIProperties UIProps { get; set; }
        public string SettingValue { get; set; }
        public UIDataType SettingDataType { get; set; }
        public bool HasEditPermission { get; set; }
        public bool IsModified { get; set; }
    }

    public class SettingUIModelCollection : List<SettingUIModel>
    {
    }
}
