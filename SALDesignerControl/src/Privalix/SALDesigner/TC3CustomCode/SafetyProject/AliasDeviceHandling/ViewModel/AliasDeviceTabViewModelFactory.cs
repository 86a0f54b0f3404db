using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    /// <summary>
    /// Provides a set of factory methods to create tab view models. For the time being
    /// these methods create all the known view models regardless of target systems,
    /// target system versions and additional features like material.xml entries somewhere.
    /// </summary>
    public static class AliasDeviceTabViewModelFactory
    {
        /// <summary>
        /// Helper method to create linking tab view models.
        /// </summary>
        /// <param name="aliasDevice">Since concrete AliasDevice instances are used to
        /// distinguish between all devices that are supported by TwinSAFE we need an
        /// AliasDevice instance here.</param>
        /// <returns>Returns 'null' if no view model for the specific alias device type
        /// could be created. Otherwise the view model is returned.</returns>
        /// <param name="parentViewModel">The parent view model is a Alias device
        /// view model that contains the returned TabViewModel.</param>
        public static AliasDeviceTabViewModel CreateLinkingTabViewModel(AliasDeviceViewModel parentViewModel, AliasDevice aliasDevice)
        {
            // Every factory method checks both arguments before looking at the device type, so a
            // null argument throws instead of returning null.
            if (parentViewModel == null)
            {
                throw new ArgumentNullException("parentViewModel");
            }

            if (aliasDevice == null)
            {
                throw new ArgumentNullException("aliasDevice");
            }

            // The exact runtime type is compared, not "is" or "as", so a subclass of a listed type
            // matches no branch and gets no tab. A new device class needs its own branch here.
            Type aliasDeviceType = aliasDevice.GetType();
            
            if (aliasDeviceType == typeof(StandardAliasDevice))
            {
                return new StandardLinkingTabViewModel(parentViewModel, (StandardAliasDevice)aliasDevice);
            }

            // EsiFsoe and LegacyKl devices share FsoeLinkingTabViewModel and are cast to the
            // common FsoeAliasDevice type. Their other tabs use separate view models per type.
            if (aliasDeviceType == typeof(EsiFsoeAliasDevice))
            {
                return new FsoeLinkingTabViewModel(parentViewModel, (FsoeAliasDevice)aliasDevice);
            }

            if (aliasDeviceType == typeof(CustomFsoeAliasDevice))
            {
                return new CustomFsoeLinkingTabViewModel(parentViewModel, (CustomFsoeAliasDevice)aliasDevice);
            }

            if (aliasDeviceType == typeof(LegacyKlFsoeAliasDevice))
            {
                return new FsoeLinkingTabViewModel(parentViewModel, (FsoeAliasDevice)aliasDevice);
            }

            // Every device class listed in this factory gets a linking tab. The standard device is
            // the only one handled here that gets no connection tab or safety parameter tab.
            if (aliasDeviceType == typeof(ProfiSafeAliasDevice))
            {
                return new ProfiSafeLinkingTabViewModel(parentViewModel, (ProfiSafeAliasDevice)aliasDevice);
            }

            // A null return means no tab. Callers add only non-null results.
            return null;
        }

        /// <summary>
        /// Helper method to create connection tab view models.
        /// </summary>
        /// <param name="parentViewModel">The parent view model is a Alias device
        /// view model that contains the returned TabViewModel.</param>
        /// <param name="aliasDevice">Since concrete AliasDevice instances are used to
        /// distinguish between all devices that are supported by TwinSAFE we need an
        /// AliasDevice instance here.</param>
        /// <returns>Returns 'null' if no view model for the specific alias device type
        /// could be created. Otherwise the view model is returned.</returns>
        public static AliasDeviceTabViewModel CreateConnectionTabViewModel(AliasDeviceViewModel parentViewModel, AliasDevice aliasDevice)
        {
            if (parentViewModel == null)
            {
                throw new ArgumentNullException("parentViewModel");
            }

            if (aliasDevice == null)
            {
                throw new ArgumentNullException("aliasDevice");
            }

            Type aliasDeviceType = aliasDevice.GetType();

            // StandardAliasDevice has no branch here, so standard devices get no connection tab.
            if (aliasDeviceType == typeof(EsiFsoeAliasDevice))
            {
                return new EsiFsoeConnectionTabViewModel(parentViewModel, (EsiFsoeAliasDevice)aliasDevice);
            }

            if (aliasDeviceType == typeof(CustomFsoeAliasDevice))
            {
                return new CustomFsoeConnectionTabViewModel(parentViewModel, (CustomFsoeAliasDevice)aliasDevice);
            }

            if (aliasDeviceType == typeof(LegacyKlFsoeAliasDevice))
            {
                return new LegacyKlFsoeConnectionTabViewModel(parentViewModel, (LegacyKlFsoeAliasDevice)aliasDevice);
            }

            if (aliasDeviceType == typeof(ProfiSafeAliasDevice))
            {
                return new ProfiSafeConnectionTabViewModel(parentViewModel, (ProfiSafeAliasDevice)aliasDevice);
            }

            return null;
        }

        /// <summary>
        /// Helper method to create safety parameter tab view models.
        /// </summary>
        /// <param name="parentViewModel">The parent view model is a Alias device
        /// view model that contains the returned TabViewModel.</param>
        /// <param name="aliasDevice">Since concrete AliasDevice instances are used to
        /// distinguish between all devices that are supported by TwinSAFE we need an
        /// AliasDevice instance here.</param>
        /// <returns>Returns 'null' if no view model for the specific alias device type
        /// could be created. Otherwise the view model is returned.</returns>
        public static AliasDeviceTabViewModel CreateSafetyParametersTabViewModel(AliasDeviceViewModel parentViewModel, AliasDevice aliasDevice)
        {
            if (parentViewModel == null)
            {
                throw new ArgumentNullException("parentViewModel");
            }

            if (aliasDevice == null)
            {
                throw new ArgumentNullException("aliasDevice");
            }

            Type aliasDeviceType = aliasDevice.GetType();

            // CustomFsoe and Standard devices have no branch here and get no safety parameter tab.
            if (aliasDeviceType == typeof(EsiFsoeAliasDevice))
            {
                return new EsiFsoeSafetyParametersTabViewModel(parentViewModel, (EsiFsoeAliasDevice)aliasDevice);
            }

            if (aliasDeviceType == typeof(LegacyKlFsoeAliasDevice))
            {
                return new LegacyKlFsoeSafetyParametersTabViewModel(parentViewModel, (LegacyKlFsoeAliasDevice)aliasDevice);
            }

            if (aliasDeviceType == typeof(ProfiSafeAliasDevice))
            {
                return new ProfiSafeSafetyParametersTabViewModel(parentViewModel, (ProfiSafeAliasDevice)aliasDevice);
            }

            return null;
        }

        /// <summary>
        /// Returns a tab only when the device can have internal IOs and its exact type is
        /// EsiFsoeAliasDevice. All other cases return null.
        /// </summary>
        public static AliasDeviceTabViewModel CreateLocalSafetyParametersTabViewModel(AliasDeviceViewModel parentViewModel, AliasDevice aliasDevice)
        {
            if (parentViewModel == null)
            {
                throw new ArgumentNullException("parentViewModel");
            }

            if (aliasDevice == null)
            {
                throw new ArgumentNullException("aliasDevice");
            }

            var aliasDeviceType = aliasDevice.GetType();

            // The capability check comes first. An EsiFsoe device without internal IOs gets no
            // local safety parameter tab.
            if (aliasDevice.CanHaveInternalIOs)
            {
                if (typeof(EsiFsoeAliasDevice) == aliasDeviceType)
                {
                    return new EsiFsoeLocalSafetyParametersTabViewModel(parentViewModel, (EsiFsoeAliasDevice)aliasDevice);
                }
            }

            return null;
        }

        /// <summary>
        /// Helper method to create the process image tab views models.
        /// </summary>
        /// <param name="parentViewModel">The parent view model is a Alias device
        /// view model that contains the returned TabViewModel.</param>
        /// <param name="aliasDevice">Since concrete AliasDevice instances are used to
        /// distinguish between all devices that are supported by TwinSAFE we need an
        /// AliasDevice instance here.</param>
        /// <returns>Returns 'null' if no view model for the specific alias device type
        /// could be created. Otherwise the view model is returned.</returns>
        public static AliasDeviceTabViewModel CreateProcessImageTabViewModel(AliasDeviceViewModel parentViewModel, AliasDevice aliasDevice)
        {
            if (parentViewModel == null)
            {
                throw new ArgumentNullException("parentViewModel");
            }

            if (aliasDevice == null)
            {
                throw new ArgumentNullException("aliasDevice");
            }

            Type aliasDeviceType = aliasDevice.GetType();

            // Standard devices are the only ones whose process image view model also depends on
            // Type.SubType.
            if (aliasDeviceType == typeof(StandardAliasDevice))
            {
                // SubType 11 and 12 get the array variant. Every other SubType falls through to
                // the plain standard view model.
                if(aliasDevice.Type.SubType == 11 || aliasDevice.Type.SubType == 12)
                    return new StandardArrayAliasDeviceProcessImageTabViewModel(parentViewModel, (StandardAliasDevice)aliasDevice);
                return new StandardAliasDeviceProcessImageTabViewModel(parentViewModel, (StandardAliasDevice)aliasDevice);
            }

            if (aliasDeviceType == typeof(EsiFsoeAliasDevice))
            {
                return new EsiFsoeProcessImageTabViewModel(parentViewModel, (EsiFsoeAliasDevice)aliasDevice);
            }

            if (aliasDeviceType == typeof(LegacyKlFsoeAliasDevice))
            {
                return new LegacyKlFsoeAliasDeviceProcessImageTabViewModel(parentViewModel, (LegacyKlFsoeAliasDevice)aliasDevice);
            }
            
            if (aliasDeviceType == typeof(CustomFsoeAliasDevice))
            {
                return new CustomFsoeProcessImageTabViewModel(parentViewModel, (CustomFsoeAliasDevice)aliasDevice);
            }

            if (aliasDeviceType == typeof(ProfiSafeAliasDevice))
            {
                return new ProfiSafeProcessImageTabViewModel(parentViewModel, (ProfiSafeAliasDevice)aliasDevice);
            }

            return null;
        }

        /// <summary>
        /// Creates a view model for Local Process Image tab. 
        /// </summary>
        /// <param name="parentViewModel">Parent view model.</param>
        /// <param name="aliasDevice">Corresponding alias device.</param>
        /// <returns>View model instance or null</returns>
        public static AliasDeviceTabViewModel CreateLocalProcessImageTabViewModel(AliasDeviceViewModel parentViewModel, AliasDevice aliasDevice)
        {
            if (parentViewModel == null)
            {
                throw new ArgumentNullException("parentViewModel");
            }

            if (aliasDevice == null)
            {
                throw new ArgumentNullException("aliasDevice");
            }

            // This check is based on the device's capability, not its type. Any device class with
            // CanHaveInternalIOs gets a LocalSafeProcessImageTabViewModel built on the base
            // AliasDevice.
            if (aliasDevice.CanHaveInternalIOs)
            {
                return new LocalSafeProcessImageTabViewModel(parentViewModel, aliasDevice);
            }

            return null;
        }

        /// <summary>
        /// Creates the tab only when two conditions hold: the device Type is in the
        /// PossibleAliasDeviceTypes list, and the instance is an EsiFsoeAliasDevice or derives from
        /// it.
        /// </summary>
        public static AliasDeviceTabViewModel CreateSpecialAx5805SafetyParametersTabViewModel(AliasDeviceViewModel parentViewModel, AliasDevice aliasDevice)
        {
            if (parentViewModel == null)
            {
                throw new ArgumentNullException("parentViewModel");
            }

            if (aliasDevice == null)
            {
                throw new ArgumentNullException("aliasDevice");
            }

            if (SpecialAx5805SafetyParametersTabViewModel.PossibleAliasDeviceTypes.Contains(aliasDevice.Type))
            {
                // Unlike the other methods here, "as" is used, so subclasses of EsiFsoeAliasDevice
                // also qualify.
                var esiFsoeAliasDevice = aliasDevice as EsiFsoeAliasDevice;
                if (esiFsoeAliasDevice != null)
                {
                    return new SpecialAx5805SafetyParametersTabViewModel(parentViewModel, esiFsoeAliasDevice);
                }
            }

            return null;
        }
    }
}
