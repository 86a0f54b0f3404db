using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    // Only used for generic ports

    public abstract class ConfigPortBase : ModulePortBase
    {
        // contained config values
        private Dictionary<string, object> mAttribs = new Dictionary<string, object>();


        public ConfigPortBase(PipelineModuleBase module)
            : base(module)
        {
        }

        // Adds a configuration to the port
        public void SetAttrib(string id, object attrib)
        {
            // Overwrites silently, so a later set of the same id wins.
            mAttribs[id] = attrib;
        }

        // Gets a single config value from the port
        public object GetAttrib(string id)
        {
            // Throws KeyNotFoundException for an unknown id; check HasAttrib first.
            return mAttribs[id];
        }

        public void ChangeAttrib(string id, object attrib)
        {
            mAttribs[id] = attrib;
        }

        public bool HasAttrib(string id)
        {
            return mAttribs.ContainsKey(id);
        }

        // The target namespace of a schema read by the module: the "Namespace" attribute, or null
        // (the schema's own) when none is set.
        public string GetNamespace()
        {
            return HasAttrib("Namespace") ? (string)GetAttrib("Namespace") : null;
        }

        public Dictionary<String, object> GetAllAttribs()
        {
            // Returns the live dictionary; changes made through it alter the config.
            return mAttribs;
        }
    }
}
