/*
 * Holds the virtual command table that XmlSerializer reads and writes. Each entry maps a
 * comma-separated list of signal codes to one signal event. The instance property reads and
 * replaces a static list, so every table instance and the static Properties share the same
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SharedEngine.Tables
{
    [XmlRoot("VirtualCommandTable")]
    public class VirtualCommandTable
    {
        [XmlArray("VirtualCommands"), XmlArrayItem("VirtualCommand")]
        public VirtualCommandProperty[] VirtualCommands
        {
            get
            {
                // Returns a new array on each call, so editing the array leaves the list
                // unchanged, though the entries are the same objects.
                return s_property.ToArray();
            }

            set
            {
                // Copies the given array into a new list, replacing the entries for all callers.
                s_property = new List<VirtualCommandProperty>( value );
            }
        }

        public static VirtualCommandProperty[] Properties
        {
            get
            {
                return s_property.ToArray();
            }
        }
        
        private static List<VirtualCommandProperty> s_property = new List<VirtualCommandProperty>();
    }

    [Serializable]
    public sealed class VirtualCommandProperty
    {
        [XmlIgnore]
        public SignalCode[] signalCodes;

        [XmlAttribute("Command")]
        public string Command
        {
            get
            {
                return command;
            }

            set
            {
                command = value;

                // "A,B" yields two codes. A name that isn't a SignalCode member makes Enum.Parse
                // throw after command is already set.
                String[] codes = command.Split( ',' );
                signalCodes = new SignalCode[ codes.Length ];
                for(int i=0; i<signalCodes.Length; i++)
                {
                    signalCodes[i] =  (SignalCode) Enum.Parse(typeof(SignalCode), codes[i] );
                }
            }
        }

        [XmlIgnore]
        public string command = "";

        [XmlIgnore]
        public SignalCode signalEvent;

        [XmlAttribute("SignalEvent")]
        public SignalCode SignalEvent
        {
            get
            {
                return signalEvent;
            }

            set
            {
                signalEvent = value;
            }
        }   
    }
}
