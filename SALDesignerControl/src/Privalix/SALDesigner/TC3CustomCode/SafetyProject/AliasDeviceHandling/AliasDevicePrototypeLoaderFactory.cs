/*
 * Maps each alias device type value to a loader class and builds a fresh loader instance by
 * reflection whenever one is requested. The static constructor registers five built-in mappings
 * before any member is used. RegisterLoader checks that a class implements
 * IAliasDevicePrototypeLoader and has a public parameterless constructor before storing it. Create
 * looks the type up and invokes that constructor, and PrototypeLoaders yields one new instance per
 * registered type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public static class AliasDevicePrototypeLoaderFactory
    {
        /// <summary>
        /// Holds loader classes rather than instances, so every Create call returns a new object
        /// and no loader state is shared between callers.
        /// </summary>
        private static Dictionary<AliasDeviceTypeEnum, Type> LoaderMap;

        static AliasDevicePrototypeLoaderFactory()
        {
            LoaderMap = new Dictionary<AliasDeviceTypeEnum, Type>();
            RegisterLoader(AliasDeviceTypeEnum.Standard, typeof(StandardAliasDevicePrototypeLoader));
            RegisterLoader(AliasDeviceTypeEnum.Esi, typeof(EsiFsoeAliasDevicePrototypeLoader));
            RegisterLoader(AliasDeviceTypeEnum.LegacyKL, typeof(LegacyKlFsoeAliasDevicePrototypeLoader));
            RegisterLoader(AliasDeviceTypeEnum.CustomFSoE, typeof(CustomFsoeAliasDevicePrototypeLoader));
            RegisterLoader(AliasDeviceTypeEnum.PROFIsafe, typeof(ProfiSafeAliasDevicePrototypeLoader));
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException for a type that is already registered, so none
        /// of the built-in mappings can be replaced through this method.
        /// </summary>
        public static void RegisterLoader(AliasDeviceTypeEnum type, Type loader)
        {
            if (null == loader)
            {
                throw new ArgumentNullException("loader");
            }
            if (null == loader.GetInterface(typeof(IAliasDevicePrototypeLoader).FullName))
            {
                throw new ArgumentException("The specified class do not implement the IAliasDevicePrototypeLoader interface", "loader");
            }
            if (null == loader.GetConstructor(Type.EmptyTypes))
            {
                throw new ArgumentException("The specified class do not have a public default constructor", "loader");
            }
            LoaderMap.Add(type, loader);
        }

        public static IAliasDevicePrototypeLoader Create(AliasDeviceTypeEnum type)
        {
            // An unregistered type raises AliasDevicePrototypeLoaderUnknownException rather than
            // the dictionary's KeyNotFoundException.
            if (false == LoaderMap.ContainsKey(type))
            {
                throw new AliasDevicePrototypeLoaderUnknownException(type);
            }
            if (false == LoaderMap[type].GetInterfaces().Contains(typeof(IAliasDevicePrototypeLoader)))
            {
                throw new AliasDevicePrototypeLoaderUnknownException(type);
            }

            return LoaderMap[type].GetConstructor(Type.EmptyTypes).Invoke(new object[] { }) as IAliasDevicePrototypeLoader;
        }

        public static IEnumerable<IAliasDevicePrototypeLoader> PrototypeLoaders
        {
            get
            {
                // The loop runs lazily, so loaders are created only as the caller iterates.
                // Calling RegisterLoader while this loop is running makes the dictionary
                // enumerator throw InvalidOperationException.
                foreach (AliasDeviceTypeEnum type in LoaderMap.Keys)
                {
                    yield return Create(type);
                }
            }
        }
    }
}
