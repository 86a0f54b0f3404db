using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    /// <summary>
    /// Class for retrieving data from an ESI file.
    /// </summary>
    public class Parser
    {
        private Base.Parser mBaseParser;

        #region Construction

        /// <summary>
        /// Constructs the <see cref="Parser"/>.
        /// </summary>
        /// <param name="xsdFolder">Folder where the ESI.xsd and cathelpers.xsd can be found.</param>
        public Parser(string xsdFolder)
        {
            mBaseParser = new Base.Parser(xsdFolder);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets an <see cref="EtherCATInfo"/> object representing the content of an ESI file.
        /// </summary>
        /// <param name="esiFileName">Name and path of the ESI to be parsed.</param>
        /// <returns>An <see cref="EtherCATInfo"/> object.</returns>
        public EtherCATInfo GetEtherCATInfo(string esiFileName)
        {
            EtherCATInfo etherCATInfo = null;

            Base.EtherCATInfo baseEtherCATInfo = mBaseParser.GetEtherCATInfo(esiFileName);

            // Returns null rather than throwing when the base parser yields nothing.
            if (baseEtherCATInfo != null)
                etherCATInfo = new EtherCATInfo(baseEtherCATInfo);

            return etherCATInfo;
        }

        /// <summary>
        /// Gets a list of all modules contained in a ESI file.
        /// </summary>
        /// <param name="esiFileName">Name and path of the ESI to parse.</param>
        /// <returns>A list of all <see cref="Module"/> objects contained in <paramref name="esiFileName"/>.</returns>
        public List<Module> GetModules(string esiFileName)
        {
            int vendorId;
            return GetModules(esiFileName, out vendorId);
        }

        /// <summary>
        /// Gets a list of all modules contained in a ESI file.
        /// It is expected that the <paramref name="esiFileName"/> contains a valid ESI.
        /// </summary>
        /// <param name="esiFileName">Name and path of the ESI to parse.</param>
        /// <param name="vendorId">The determined vendorId of the ESI file.</param>
        /// <returns>A list of all <see cref="Module"/> objects contained in <paramref name="esiFileName"/>.</returns>
        public List<Module> GetModules(string esiFileName, out int vendorId)
        {
            // This overload always treats the file as EtherCATInfo content and resolves
            // InfoReferences.
            bool resolveInfoReferences = true;
            return GetModules(esiFileName, true, resolveInfoReferences, out vendorId);
        }

        /// <summary>
        /// Gets a list of all modules contained in a ESI file.
        /// </summary>
        /// <param name="esiFileName">Name and path of the ESI to parse.</param>
        /// <param name="isEtherCATInfo">Content must be the content of an ESI file with root <EtherCATInfo>.</param>
        /// <param name="resolveInfoReferences">If true 'InfoReference' will be applied to the referenced item.</param>
        /// <returns>A list of all <see cref="Module"/> objects contained in <paramref name="esiFileName"/>.</returns>
        public List<Module> GetModules(string esiFileName, bool? isEtherCATInfo, bool resolveInfoReferences)
        {
            int vendorId;
            return GetModules(esiFileName, isEtherCATInfo, resolveInfoReferences, out vendorId);
        }

        /// <summary>
        /// Gets a list of all modules contained in a ESI file.
        /// </summary>
        /// <param name="esiFileName">Name and path of the ESI to parse.</param>
        /// <param name="isEtherCATInfo">Content must be the content of an ESI file with root <EtherCATInfo>.</param>
        /// <param name="resolveInfoReferences">If true 'InfoReference' will be applied to the referenced item.</param>
        /// <param name="vendorId">The determined vendorId of the ESI file.</param>
        /// <returns>A list of all <see cref="Module"/> objects contained in <paramref name="esiFileName"/>.</returns>
        public List<Module> GetModules(string esiFileName, bool? isEtherCATInfo, bool resolveInfoReferences, out int vendorId)
        {
            // Stays 0 when the base parser reports no vendor.
            vendorId = 0;

            List<Module> modules = new List<Module>();

            Base.Vendor vendor;
            foreach (var baseModule in mBaseParser.GetModules(esiFileName, isEtherCATInfo, resolveInfoReferences, out vendor))
            {
                var module = new Module(baseModule);
                modules.Add(module);
            }

            if (vendor != null)
                vendorId = vendor.Id;

            return modules;
        }

        /// <summary>
        /// Gets a list containing all related ESI object files needed to parse this file.
        /// </summary>
        /// <param name="esiFileName">Name of the ESI file.</param>
        /// <returns>A list containing all related ESI object files needed to parse this file.</returns>
        /// <exception cref="System.IO.FileNotFoundException">Throws an exception if the file is not found.</exception>
        /// <exception cref="System.IO.IOException">Throws an exception if the file could not be opened.</exception>
        /// <exception cref="System.ArgumentException">Throws an exception if the folder name is not valid.</exception>
        public List<string> GetDependentFiles(string esiFileName)
        {
            // Dependencies are always listed with InfoReferences resolved, matching the default of
            // GetModules.
            bool resolveInfoReferences = true;
            return mBaseParser.GetDependentFiles(esiFileName, resolveInfoReferences);
        }

        /// <summary>
        /// Fills RelatedSafetyModules on every device before returning them. A null EtherCATInfo
        /// (file not parsed) is not handled here and fails on the VendorId read.
        /// </summary>
        public List<Device> GetDevices(string esiFileName, out int vendorId)
        {
            var etherCATInfo = this.GetEtherCATInfo(esiFileName);

            vendorId = etherCATInfo.VendorId;

            foreach (var device in etherCATInfo.Devices)
            {
                List<uint> relatedModules = new List<uint>();

                if (null != device.Slots && null != device.Slots.Slots)
                {
                    // Collects each module ident offered in any slot of the device only once.
                    // Ident 0 is skipped, so it never counts as a related safety module.
                    var moduleIdents =
                        device.Slots.Slots.SelectMany(s => s.ModuleIdents).Select(m => m.ModuleIdent).Distinct().Where(i => 0 != i);

                    foreach (var moduleIdent in moduleIdents)
                    {
                        // Idents that no module in the same file declares are skipped, not
                        // reported.
                        var module = etherCATInfo.Modules.FirstOrDefault(m => m.ModuleIdent == moduleIdent);
                        if (null == module)
                            continue;
                        // A module counts as safety related if it is an FSoE slave, reuses its
                        // PDOs as target settings, or declares its own Rx, Tx or safety parameter
                        // mapping PDOs.
                        if (module.IsFSoESlaveModule ||
                            module.VendorSpecific.ReusePdosAsTargetSettings ||
                            module.BaseModule.VendorSpecific.RxPdos.Count != 0 ||
                            module.BaseModule.VendorSpecific.TxPdos.Count != 0 ||
                            module.BaseModule.VendorSpecific.SafetyParaMappings.Count != 0)
                        relatedModules.Add(moduleIdent);
                    }
                }

                device.RelatedSafetyModules = relatedModules;
            }

            // Returns a new list, so callers can add or remove items without changing
            // EtherCATInfo.Devices. The Device objects themselves are shared.
            return new List<Device>(etherCATInfo.Devices);
        }

        #endregion
    }
}
