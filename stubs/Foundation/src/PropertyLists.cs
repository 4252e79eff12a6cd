// Stand-in for Xamarin.Mac's Foundation collections and bundles (not served, macOS only): only the
// members 015 and 021 call. Property lists (XML, binary or ASCII) are read by the plist-cil package.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plist = Claunia.PropertyList;

namespace Foundation
{
    public class NSString : NSObject
    {
        readonly string value;

        public NSString(string value)
        {
            this.value = value;
        }

        public static implicit operator string(NSString str)
        {
            return str == null ? null : str.value;
        }

        /// <summary>
        /// A leading "~" stands for the user's home (HOME).
        /// </summary>
        public string ExpandTildeInPath()
        {
            // Only "~" and "~/..." are expanded, using HOME; Foundation also expands "~name/..."
            // to that user's home directory.
            if (value == "~" || value.StartsWith("~/"))
                return Environment.GetEnvironmentVariable("HOME") + value.Substring(1);
            return value;
        }

        public override string ToString()
        {
            return value;
        }
    }

    public class NSNumber : NSObject
    {
        readonly long value;

        internal NSNumber(long value)
        {
            this.value = value;
        }

        public ulong UInt64Value
        {
            get { return (ulong)value; }
        }

        public static explicit operator int(NSNumber number)
        {
            return (int)number.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    public class NSArray : NSObject
    {
        internal readonly List<NSObject> Items = new List<NSObject>();

        public ulong Count
        {
            get { return (ulong)Items.Count; }
        }

        public T GetItem<T>(ulong index) where T : NSObject
        {
            return (T)Items[(int)index];
        }
    }

    public class NSDictionary : NSObject
    {
        internal readonly Dictionary<string, NSObject> Items = new Dictionary<string, NSObject>();

        public NSDictionary()
        {
        }

        /// <summary>
        /// Throws when the file is missing or is no property list holding a dictionary.
        /// </summary>
        public NSDictionary(string path)
        {
            var dictionary = FromFile(path);
            if (dictionary == null)
                throw new ArgumentException("Could not initialize an instance of NSDictionary from " + path);
            Items = dictionary.Items;
        }

        /// <summary>
        /// Null when the file is missing or is no property list holding a dictionary.
        /// </summary>
        public static NSDictionary FromFile(string path)
        {
            try
            {
                return Convert(Plist.PropertyListParser.Parse(path)) as NSDictionary;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static NSDictionary FromObjectAndKey(NSObject obj, NSObject key)
        {
            var dictionary = new NSDictionary();
            dictionary.Items[key.ToString()] = obj;
            return dictionary;
        }

        static NSObject Convert(Plist.NSObject item)
        {
            if (item is Plist.NSDictionary)
            {
                var dictionary = new NSDictionary();
                foreach (var entry in (Plist.NSDictionary)item)
                    dictionary.Items[entry.Key] = Convert(entry.Value);
                return dictionary;
            }
            if (item is Plist.NSArray)
            {
                var array = new NSArray();
                array.Items.AddRange(((Plist.NSArray)item).Select(Convert));
                return array;
            }
            if (item is Plist.NSString)
                return new NSString(((Plist.NSString)item).Content);
            // Real numbers go through ToLong, so fractions are dropped, unlike Foundation's
            // NSNumber, which keeps the double.
            if (item is Plist.NSNumber)
                return new NSNumber(((Plist.NSNumber)item).ToLong());
            if (item is Plist.NSData)
                return new NSData(((Plist.NSData)item).Bytes);
            // Plist types not handled above, such as dates, become a bare NSObject here, where
            // Xamarin.Mac gives an NSDate.
            return new NSObject();
        }

        public NSObject this[string key]
        {
            get { return ObjectForKey(new NSString(key)); }
        }

        public NSObject ObjectForKey(NSObject key)
        {
            NSObject value;
            return TryGetValue(key, out value) ? value : null;
        }

        public bool ContainsKey(NSObject key)
        {
            return Items.ContainsKey(key.ToString());
        }

        public bool TryGetValue(NSObject key, out NSObject value)
        {
            return Items.TryGetValue(key.ToString(), out value);
        }
    }

    public class NSBundle : NSObject
    {
        readonly string path;

        public NSBundle(string path)
        {
            this.path = path;
        }

        public static NSBundle FromPath(string path)
        {
            return Directory.Exists(path) ? new NSBundle(path) : null;
        }

        /// <summary>
        /// The bundle's Contents/Info.plist; empty when it has none.
        /// </summary>
        public NSDictionary InfoDictionary
        {
            get { return NSDictionary.FromFile(Path.Combine(path, "Contents", "Info.plist")) ?? new NSDictionary(); }
        }

        public string BundleIdentifier
        {
            get { return InfoDictionary["CFBundleIdentifier"] as NSString; }
        }
    }
}
