// Stand-in for Windows' WMI, which Mono does not have: only what LicenceKeyGen.GetComputerID calls.
// Win32_Processor is the one class it knows, read from /proc/cpuinfo.
using System;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementClass
        {
        static string[] IDFields = { "cpu family", "model", "stepping", "CPU implementer", "CPU variant", "CPU part", "CPU revision" };
        string path;

        public ManagementClass(string path)
            {
            this.path = path;
            }

        public ManagementObjectCollection GetInstances()
            {
            ManagementObjectCollection instances = new ManagementObjectCollection();
            // Any class but Win32_Processor gives an empty collection in this stub, whereas WMI
            // queries the named class.
            if(path != "Win32_Processor")
                {
                return instances;
                }
            List<string> physicalIDs = new List<string>();
            foreach(string block in File.ReadAllText("/proc/cpuinfo").Split(new string[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                Dictionary<string, string> fields = new Dictionary<string, string>();
                foreach(string line in block.Split('\n'))
                    {
                    int colon = line.IndexOf(':');
                    if(colon > 0)
                        {
                        fields[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                        }
                    }
                string physicalID;
                fields.TryGetValue("physical id", out physicalID);
                if(!fields.ContainsKey("processor") || physicalIDs.Contains(physicalID))
                    {
                    continue;
                    }
                physicalIDs.Add(physicalID);
                string processorID = "";
                foreach(string field in IDFields)
                    {
                    if(fields.ContainsKey(field))
                        {
                        processorID = processorID + fields[field].Replace("0x", "");
                        }
                    }
                // Only this one property is set here, while WMI's Win32_Processor has many, so
                // asking for any other name throws KeyNotFoundException from the indexer.
                instances.Add(new ManagementObject("ProcessorID", processorID.ToUpper()));
                }
            return instances;
            }
        }

    public class ManagementObjectCollection : List<ManagementObject>
        {
        }

    public class ManagementObject
        {
        Dictionary<string, object> properties = new Dictionary<string, object>();

        internal ManagementObject(string name, object value)
            {
            properties[name] = value;
            }

        public object this[string propertyName]
            {
            get
                {
                return properties[propertyName];
                }
            }
        }
}
