namespace Branetec.Modeling.GenDocCLI.ProjectX {
    using System;
    using System.Collections.Generic;
    using Microsoft.Build.BuildEngine;
    using Borland.Studio.ToolsAPI;

    class OTABuildConfiguration: IOTABuildConfiguration {
        string name;
        Dictionary<string, BuildProperty> properties;

        internal OTABuildConfiguration(string name) {
            this.name = name;
            this.properties = new Dictionary<string, BuildProperty>();
        }

        internal void Define(BuildPropertyGroup properties) {
            foreach(BuildProperty bf in properties) {
                this.properties.Add(bf.Name,bf);
            }
        }

        #region IOTABuildConfiguration Members

        string IOTABuildConfiguration.Name {
            get { return name; }
            set { name = value; }
        }

        string IOTABuildConfiguration.Key {
            get { return "Base"; }
        }

        IOTABuildConfiguration IOTABuildConfiguration.Parent {
            get { return null; }
        }

        int IOTABuildConfiguration.Count {
            get { return 0; }
        }

        IOTABuildConfiguration IOTABuildConfiguration.GetChild(int Index) { return null; }

        int IOTABuildConfiguration.PropertyCount {
            get { return properties.Count; }
        }

        string IOTABuildConfiguration.GetPropertyName(int Index) {
            return null;
        }

        bool IOTABuildConfiguration.IsEmpty {
            get { return false; }
        }

        bool IOTABuildConfiguration.IsModified {
            get { return false; }
        }

        void IOTABuildConfiguration.Remove(string PropName) {
        }

        void IOTABuildConfiguration.Clear() {
        }

        bool IOTABuildConfiguration.PropertyExists(string PropName) {
            return properties.ContainsKey(PropName);
        }

        string IOTABuildConfiguration.GetValue(string PropName) {
            if (properties.ContainsKey(PropName))
                return properties[PropName].FinalValue;
            return null;
        }

        string IOTABuildConfiguration.GetValue(string PropName, bool IncludeInheritedValues) {
            return ((IOTABuildConfiguration) this).GetValue(PropName);
        }

        void IOTABuildConfiguration.SetValue(string PropName, string Value) {
        }

        bool IOTABuildConfiguration.GetBoolean(string PropName) {
            try {
                return Boolean.Parse(((IOTABuildConfiguration) this).GetValue(PropName));
            } catch(Exception) {
                return false;
            }
        }

        bool IOTABuildConfiguration.GetBoolean(string PropName, bool IncludeInheritedValues) {
            return ((IOTABuildConfiguration) this).GetBoolean(PropName);
        }

        void IOTABuildConfiguration.SetBoolean(string PropName, bool Value) {
        }

        int IOTABuildConfiguration.GetInteger(string PropName) {
            try {
                return Int32.Parse(((IOTABuildConfiguration) this).GetValue(PropName));
            } catch(Exception) {
                return -1;
            }
        }

        int IOTABuildConfiguration.GetInteger(string PropName, bool IncludeInheritedValues) {
            return ((IOTABuildConfiguration) this).GetInteger(PropName);
        }

        void IOTABuildConfiguration.SetInteger(string PropName, int Value) {
        }

        string IOTABuildConfiguration.InheritedValue(string PropName) {
            return ((IOTABuildConfiguration) this).GetValue(PropName);
        }

        bool IOTABuildConfiguration.GetMerged(string PropName) {
            return ((IOTABuildConfiguration) this).GetBoolean(PropName);
        }

        void IOTABuildConfiguration.SetMerged(string PropName, bool Value) {
        }

        #endregion
    }
}
