/*
 * Keeps string key/value settings in a dictionary and mirrors them to one XML file under the
 * user's local application data folder. The constructor builds the file path, creates its
 * directory and calls Load, which replaces the dictionary with the file's contents. Each SetValue
 * overload updates the dictionary and then calls Save, which rewrites the whole file. Dictionary
 * and list values are stored as JSON text inside the same string map, so the matching GetValue
 * overload must be used to read them back.
 */
using System;
using System.Collections.Generic;
using Proxy.Mono.Utility.SymeVio;
using System.Xml;
using System.IO;

using Foundation;
using System.Json;
using System.Text;
using System.Linq;


namespace Proxy.Mono.Utility.PrxConfig
{
    /// <summary>
    /// This component allows to store configuration key/value pairs
    /// resident (non-volitile) in an XML file on disk.
    /// </summary>
    public class PrxConfigMacOnDisk : IPrxConfigHandler
    {
        /// <summary>
        /// The dictionary that holds the string configuration key/values
        /// </summary>
        private Dictionary<string,string> stringValues = new Dictionary<string, string>();

        /// <summary>
        /// A hash table that is used to filter which keys get saved.  If there are none in the
        /// filter then all keys/values will be saved.
        /// </summary>
        private HashSet<string> saveFilters = new HashSet<string>();

        /// <summary>
        /// The file ends up at LocalApplicationData/configSharedPath/gwsid/configSharedName, with
        /// the gwsid level left out when it is null or empty. A filter string such as "a,b" becomes
        /// the two filters "a" and "b".
        /// </summary>
        public PrxConfigMacOnDisk(string configSharedName, string configSharedPath, string gwsid = null, string saveFiltersString = null)
        {
            if (saveFiltersString != null)
            {
                foreach (var filterString in saveFiltersString.Split(new char[] { ',' }))
                    saveFilters.Add(filterString);
            }

            // Get the runtime executable user configuration file
            ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

            // Create the shared directory
            string GwwsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), configSharedPath);
            if ((gwsid != null) && (gwsid.Length > 0))
                GwwsPath = Path.Combine(GwwsPath, gwsid);
            // Creating the directory before Load and Save means the XML writer always has a folder
            // to write into; CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(GwwsPath);

            // Determine the local user configuration file to load if found
            LocalUserConfigFilePath = Path.Combine(GwwsPath, configSharedName);

            // Load runs last because it needs LocalUserConfigFilePath.
            Load();
        }

        public void GetValue(string Name, out string Value)
        {
            Value = null;
            if (stringValues.ContainsKey(Name))
            {
                Value = stringValues[Name];
            }
        }

        /// <summary>
        /// Reads a value written by the Dictionary SetValue overload: the stored string is parsed
        /// as a JSON object and each property becomes one entry. Value stays null when the name is
        /// absent.
        /// </summary>
        public void GetValue(string Name, out Dictionary<string, string> Value)
        {
            Value = null;
            if (stringValues.Keys.Contains(Name))
            {
                Value = new Dictionary<string, string>();
                JsonObject jsonObject = JsonValue.Parse(stringValues[Name]) as JsonObject;
                foreach (var key in jsonObject.Keys)
                    Value.Add(key, jsonObject[key]);
            }
        }

        /// <summary>
        /// Reads a value written by the List SetValue overload: the stored string is parsed as a
        /// JSON array, and each object in it becomes one dictionary, in array order.
        /// </summary>
        public void GetValue(string Name, out List<Dictionary<string, string>> Value)
        {
            Value = null;
            if (stringValues.Keys.Contains(Name))
            {
                Value = new List<Dictionary<string, string>>();
                JsonArray jsonArray = JsonValue.Parse(stringValues[Name]) as JsonArray;
                for (int idx = 0; idx < jsonArray.Count; idx++)
                {
                    var element = new Dictionary<string, string>();
                    JsonObject jsonObject = jsonArray[idx] as JsonObject;
                    foreach (var key in jsonObject.Keys)
                        element.Add(key, jsonObject[key]);
                    Value.Add(element);
                }
            }
        }

        public void SetValue(string Name, string Value)
        {
            if (stringValues.ContainsKey(Name))
            {
                stringValues[Name] = Value;
            }
            else
            {
                stringValues.Add(Name, Value);
            }
            Save();
        }

        /// <summary>
        /// Encodes the dictionary as a JSON object, e.g. {"host":"x"}, and stores that text under
        /// Name, replacing any earlier value.
        /// </summary>
        public void SetValue(string Name, Dictionary<string, string> Value)
        {
            JsonObject jsonObject = new JsonObject();
            foreach (var entry in Value.Keys)
                jsonObject[entry] = new JsonPrimitive(Value[entry]);
            StringWriter writer = new StringWriter();
            jsonObject.Save(writer);
            if (stringValues.Keys.Contains(Name))
            {
                stringValues[Name] = writer.ToString();
            }
            else
            {
                stringValues.Add(Name, writer.ToString());
            }
            Save();
        }

        /// <summary>
        /// Encodes each dictionary as a JSON object inside one JSON array; an empty list is stored
        /// as "[]".
        /// </summary>
        public void SetValue(string Name, List<Dictionary<string, string>> Value)
        {
            JsonArray jsonArray = new JsonArray();
            foreach (var element in Value)
            {
                JsonObject jsonObject = new JsonObject();
                foreach (var entry in element.Keys)
                    jsonObject[entry] = new JsonPrimitive(element[entry]);
                jsonArray.Add(jsonObject);
            }

            StringWriter writer = new StringWriter();
            jsonArray.Save(writer);
            if (stringValues.Keys.Contains(Name))
            {
                stringValues[Name] = writer.ToString();
            }
            else
            {
                stringValues.Add(Name, writer.ToString());
            }
            Save();
        }

        /// <summary>
        /// Removal does not call Save, so the file keeps the key until a later Set or Save rewrites
        /// it.
        /// </summary>
        public void RemoveValue(string Name)
        {
            if (stringValues.Keys.Contains(Name))
                stringValues.Remove(Name);
        }

        // This is only for interactive mode usage
        public void GetUserPreferenceValue(string Name, out string Value)
        {
            throw new NotImplementedException();
        }

        // This is only for interactive mode usage
        public void SetUserPreferenceValue(string Name, string Value)
        {
            throw new NotImplementedException();
        }

        // Load the settings from disk
        private void Load()
        {
            // Clear out any existing
            stringValues.Clear();

            // Load is File exists
            if (File.Exists(LocalUserConfigFilePath))
            {
                // Any error here, including a duplicate key making Add throw or an "add" element
                // lacking a key or value attribute, is logged and the file is deleted, so the next
                // start begins empty.
                try
                {
                    // Load the appSettings
                    XmlDocument Doc = new XmlDocument();
                    // With no resolver, DTDs and external entities referenced by the file are not
                    // fetched while loading.
                    Doc.XmlResolver = null;
                    Doc.Load(LocalUserConfigFilePath);

                    // Get all the "add" XML nodes
                    XmlNodeList XmlNodes = Doc.GetElementsByTagName("add");

                    // For each node add to our dictionary
                    for (int Idx = 0; Idx < XmlNodes.Count; Idx++)
                    {
                        // Every "add" element anywhere in the document is read, not only those
                        // under appSettings.
                        stringValues.Add(XmlNodes[Idx].Attributes["key"].InnerText, XmlNodes[Idx].Attributes["value"].InnerText);
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteError("Load Loading config file: {0} Error: {1}.", LocalUserConfigFilePath, ex.Message);
                    // Remove the file contents
                    File.Delete(LocalUserConfigFilePath);
                }
            }
        }

        // Save the settings to disk
        public void Save()
        {
            // Save the user configuration
            try
            {
                // The file is overwritten from scratch each time, producing
                // <configuration><appSettings><add key=".."
                // value=".."/>...</appSettings></configuration>.
                using (XmlTextWriter ConfigWriter = new XmlTextWriter(LocalUserConfigFilePath, Encoding.UTF8))
                {
                    ConfigWriter.WriteStartDocument();
                    ConfigWriter.WriteStartElement("configuration");
                    ConfigWriter.WriteStartElement("appSettings");
                    foreach (string Key in stringValues.Keys)
                    {
                        // With no filters every key is written; otherwise only listed keys are.
                        // Unlisted keys still live in memory but are gone after the next Load.
                        if ((saveFilters.Count <= 0) || (saveFilters.Contains(Key)))
                        {
                            ConfigWriter.WriteStartElement("add");
                            ConfigWriter.WriteAttributeString("key", Key);
                            ConfigWriter.WriteAttributeString("value", stringValues[Key]);
                            ConfigWriter.WriteEndElement();
                        }
                    }
                    ConfigWriter.WriteEndElement();
                    ConfigWriter.WriteEndElement();
                    ConfigWriter.Flush();
                }
            }
            catch (Exception ex)
            {
                // If writing fails the partial file is deleted, so the stored settings are lost
                // until the next successful Save.
                Log.WriteError("Save Saving config file: {0} Error: {1}.", LocalUserConfigFilePath, ex.Message);
                // Remove the file contents
                File.Delete(LocalUserConfigFilePath);
            }
        }

        private string ExeConfigFilename { get; set; }
        private string LocalUserConfigFilePath { get; set; }


        // Internal logging object
        private InstanceLogger instanceLogger = null;
        private InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                return instanceLogger;
            }
        }
    }
}
