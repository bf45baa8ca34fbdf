// Stand-in for Windows Management Instrumentation (System.Management), which Mono does not
// implement. The build compiles it into System.Management.dll beside HKeyUI.exe, version 4.0.0.0,
// delay-signed with the public key of Mono's own copy, so that Mono loads it in that copy's place.
// It holds only what HKeyUI calls, and answers the class named after FROM in a query:
// Win32_CDROMDrive (Id, Caption) and Win32_Volume (Name, Label, DeviceID), one object for each
// optical drive in the environment variable CDROM_DRIVES, written "E:=Holiday;F:=Data" (drive
// letter = the disc's volume label). Any other class, or no drives, gives an empty collection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Management
{
    public abstract class ManagementQuery
    {
        protected ManagementQuery(string query)
        {
            QueryString = query;
        }

        public string QueryString { get; private set; }
    }

    public class ObjectQuery : ManagementQuery
    {
        public ObjectQuery(string query) : base(query)
        {
        }
    }

    public class WqlObjectQuery : ObjectQuery
    {
        public WqlObjectQuery(string query) : base(query)
        {
        }
    }

    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementBaseObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            get
            {
                object value;
                if (!properties.TryGetValue(propertyName, out value))
                    throw new ArgumentException("Not found: " + propertyName);
                return value;
            }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(Dictionary<string, object> properties) : base(properties)
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(objects);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private readonly List<ManagementObject> objects;
            private int index = -1;

            internal ManagementObjectEnumerator(List<ManagementObject> objects)
            {
                this.objects = objects;
            }

            public ManagementBaseObject Current
            {
                get { return objects[index]; }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                return ++index < objects.Count;
            }

            public void Reset()
            {
                index = -1;
            }

            public void Dispose()
            {
            }
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly ObjectQuery query;

        public ManagementObjectSearcher(ObjectQuery query)
        {
            this.query = query;
        }

        public ManagementObjectCollection Get()
        {
            string text = query.QueryString;
            int from = text.IndexOf(" FROM ", StringComparison.OrdinalIgnoreCase);
            // Everything after " FROM " is taken as the class name, so the select list is ignored
            // and a WHERE clause makes the name match nothing, giving an empty collection; real
            // WMI applies both.
            string className = from < 0 ? "" : text.Substring(from + 6).Trim();
            List<ManagementObject> objects = new List<ManagementObject>();
            string drives = Environment.GetEnvironmentVariable("CDROM_DRIVES") ?? "";
            foreach (string drive in drives.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = drive.IndexOf('=');
                string letter = (equals < 0 ? drive : drive.Substring(0, equals)).Trim();
                string label = equals < 0 ? "" : drive.Substring(equals + 1);
                Dictionary<string, object> properties = new Dictionary<string, object>();
                if (className.Equals("Win32_CDROMDrive", StringComparison.OrdinalIgnoreCase))
                {
                    properties["Id"] = letter;
                    properties["Caption"] = "CD-ROM Drive " + letter;
                }
                else if (className.Equals("Win32_Volume", StringComparison.OrdinalIgnoreCase))
                {
                    properties["Name"] = letter + "\\";
                    properties["Label"] = label;
                    properties["DeviceID"] = "\\\\.\\" + letter;
                }
                else
                    break;
                objects.Add(new ManagementObject(properties));
            }
            return new ManagementObjectCollection(objects);
        }

        public void Dispose()
        {
        }
    }
}
