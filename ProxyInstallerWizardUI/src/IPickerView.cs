/*
 * Popup list chooser: the presenter sets ItemList and UIBusy, reads SelectedItem on
 * RequestSelectionComplete, and shows errors.
 */
using System;
using System.Collections.Generic;

namespace ProxyInstallerWizardUI
{
    public interface IPickerView
    {
        event EventHandler RequestSelectionComplete;
        event EventHandler RequestCancel;
        List<string> ItemList { set; }
        string SelectedItem { get; }
        bool UIBusy { set; }
        void ShowErrorMessage(string Message);
    }
}
