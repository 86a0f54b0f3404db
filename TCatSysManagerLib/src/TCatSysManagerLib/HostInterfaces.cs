// The host library's interfaces and enums that the parts call and that no file of the first
// commit declares (or that only the embedded copies in parts 003, 008 and 013 declared; those
// copies stay in the tree, out of the build). Called members only, written from the callers.
// The Guids are this file's own; they identify nothing outside this build.
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TCatSysManagerLib
{
    [ComImport]
    [Guid("d43379c8-6b4c-4d71-9447-03b62d6ea0a8")]
    public interface ITcSmTreeItem : IEnumerable
    {
        [DispId(-4)]
        new IEnumerator GetEnumerator();
        [DispId(0x60020001)]
        string Name { get; [param: In] set; }
        [DispId(0x60020003)]
        int ItemType { get; }
        [DispId(0x60020004)]
        int ItemSubType { get; [param: In] set; }
        [DispId(0x60020006)]
        string ItemSubTypeName { get; }
        [DispId(0x60020007)]
        string Comment { get; [param: In] set; }
        [DispId(0x60020009)]
        ITcSmTreeItem Parent { get; }
        [DispId(0x6002000a)]
        DISABLED_STATE Disabled { get; [param: In] set; }
        [DispId(0x6002000c)]
        string PathName { get; }
        [DispId(0x6002000e)]
        int ChildCount { get; }
        /// <summary>The child at a 1-based index (1 .. ChildCount).</summary>
        [IndexerName("Child")]
        ITcSmTreeItem this[[In] int n] { get; }
        [SpecialName]
        ITcSmTreeItem get_Var([In] int nInOut, [In] int n);
        [SpecialName]
        int get_VarCount([In] int nInOut);
        ITcSmTreeItem CreateChild([In] string bstrName, [In] int nSubType = 0, [In] string bstrBefore = "", [In] object vInfo = null);
        void DeleteChild([In] string bstrName);
        ITcSmTreeItem ImportChild([In] string bstrFile = "", [In] string bstrBefore = "", [In] bool bReconnect = true, [In] string bstrName = "");
        void ExportChild([In] string bstrName, [In] string bstrFile = "");
        string ProduceXml([In] bool bRecursive = true);
        void ConsumeXml([In] string bstrXML);
        string GetLastXmlError();
        ITcSmTreeItem LookupChild([In] string bstrName);
    }

    [ComImport]
    [Guid("f56f86e7-142f-4f4f-862f-631779a2ed47")]
    public interface ITcSmTreeItem2 : ITcSmTreeItem
    {
        [DispId(0x60030000)]
        int ResourcesCount { get; }
        ITcSmTreeItem2 ChangeChildSubType([In] string bstrChild, [In] int nNewSubType, [In] bool bAggressive = true, [In] object vInfo = null);
        void ClaimResources([In] int resourceIdx = 1);
    }

    [ComImport]
    [Guid("4c5d3cd7-6874-4d0c-99eb-d18477b0a3de")]
    public interface ITcSmTreeItem3 : ITcSmTreeItem2
    {
        int CompareItem([In] ITcSmTreeItem pItem, [In] bool bRecursive = true);
    }

    /// <summary>The default (dispatch) interface of a tree item.</summary>
    [ComImport]
    [Guid("741c2765-548a-4ecd-9425-a9fba46962a0")]
    public interface _ITcSmTreeItem : ITcSmTreeItem
    {
    }

    /// <summary>Archive (zip) import and export of a tree item's children.</summary>
    [ComImport]
    [Guid("92a234df-7aeb-4293-b38e-02c3104fe1f1")]
    public interface ITcArchiveImportExport
    {
        ITcTreeItemCollection ImportArchive([In] string fileName, [In] TCARCHIVE_IMPORTMODE mode, [In] string childName = "", [In] object vInfo = null);
        void ExportArchive2([In] string fileName, [In] ITcTreeItemCollection childItems, [In] object vInfo = null);
        void ExportArchive([In] string fileName, [In] object vInfo = null);
    }

    /// <summary>Documentation topics of a tree item.</summary>
    [ComImport]
    [Guid("56572da5-6dac-49a1-b7d8-a99da6d9fd09")]
    public interface ITcDocExport
    {
        ITcDocTopicCollection DocumentationTopics { get; }
    }

    [ComImport]
    [Guid("ed549843-0b59-48d4-af02-d879f3fc829f")]
    public interface ITcDocTopicCollection : IEnumerable
    {
        int Count { get; }
    }

    [ComImport]
    [Guid("17d6d903-26bd-4c87-8207-1a1d45b46dc3")]
    public interface ITcSysManager
    {
        /// <summary>The item at a path ("TIID^Device 1^Term 2"); throws when there is none.</summary>
        ITcSmTreeItem LookupTreeItem([In] string bstrItemName);
        /// <summary>Links two variables given by path; offsets and size in bits, 0 = whole variable.</summary>
        void LinkVariables([In] string bstrV1, [In] string bstrV2, [In] int offs1 = 0, [In] int offs2 = 0, [In] int size = 0);
        /// <summary>Removes the link between two variables, or all links of the first where the second is empty.</summary>
        void UnlinkVariables([In] string bstrV1, [In] string bstrV2 = "");
    }

    [ComImport]
    [Guid("a45f34cb-8702-4af4-9437-a4215789c8bb")]
    public interface ITcSysManager2 : ITcSysManager
    {
    }

    [ComImport]
    [Guid("2ba806fc-9049-4c4b-a8b2-cc3ba42eea85")]
    public interface ITcSysManager3 : ITcSysManager2
    {
        /// <summary>The items whose type name (or sub type name) matches the query.</summary>
        ITcSmEnumTreeItem QueryTreeItems([In] string bstrQuery);
        /// <summary>Lets the user pick an EtherCAT module of the given sub type; objectId preselects one.</summary>
        ITcSmTreeItem SelectECatModuleByIdent([In] uint subType, [In] string title, [In] uint objectId);
    }

    [ComImport]
    [Guid("4b023093-04ac-4c88-8814-7ce5e114e702")]
    public interface ITcSysManager6 : ITcSysManager5
    {
    }

    [ComImport]
    [Guid("2e0a28b6-4bf6-4b2b-bbec-a817b090c644")]
    public interface ITcSysManager7 : ITcSysManager6
    {
    }

    [ComImport]
    [Guid("134887eb-876b-4389-bd5e-f5ade4f3d337")]
    public interface ITcSysManager8 : ITcSysManager7
    {
    }

    [ComImport]
    [Guid("fb531e1e-b07b-4909-823e-080d80cddc45")]
    public interface ITcSysManager9 : ITcSysManager8
    {
    }

    [ComImport]
    [Guid("9f377f69-028c-4048-a25c-5c10094fc69e")]
    public interface ITcSysManager10 : ITcSysManager9
    {
    }

    [ComImport]
    [Guid("837d6014-c628-4f99-965b-33e2dbb8582b")]
    public interface ITcSysManager11 : ITcSysManager10
    {
        /// <summary>Lets the user pick a safety module of the given device type, product code and sub type.</summary>
        ITcSmTreeItem SelectSafetyModuleByIdent([In] uint deviceType, [In] uint productCode, [In] uint subType, [In] string title, [In] uint objectId);
    }

    [ComImport]
    [Guid("f89d3984-875d-4e76-9fa4-10577d006b0f")]
    public interface ITcSysManager12 : ITcSysManager11
    {
    }

    [ComImport]
    [Guid("a11b7048-c285-48b2-97bd-1f2c641a0b65")]
    public interface ITcSysManager13 : ITcSysManager12
    {
    }

    [ComImport]
    [Guid("e0214b82-fbd5-460a-88b0-9da7aeaa0fb9")]
    public interface ITcSysManager14 : ITcSysManager13
    {
    }

    /// <summary>A variable of a tree item and its links.</summary>
    [ComImport]
    [Guid("87fd564c-4700-4ed8-83cf-cd93b43f4b08")]
    public interface ITcVariable
    {
        /// <summary>The number of variables linked to this one.</summary>
        int LinkCount { get; }
        /// <summary>The n-th linked variable (0-based).</summary>
        ITcSmTreeItem GetLinkedVariable([In] int n);
    }

    [ComImport]
    [Guid("686971b5-9d32-42cb-a5cc-ff0ebb2a1f7f")]
    public interface ITcVariable2 : ITcVariable
    {
        /// <summary>The path of the n-th linked variable (0-based).</summary>
        string GetPathOfLinkedVariable([In] int n);
        /// <summary>Bit offsets (own, linked) and bit size of the n-th link.</summary>
        void GetLinkedVariableOffsSize([In] int n, out int offs, out int offsVar, out int size);
        /// <summary>Shows the host's link dialog for this variable, filtered by the given text.</summary>
        void OpenLinkToDialog([In] string bstrFilter);
        /// <summary>Links this variable with the variable at the given path (bit offsets, bit size; 0 = whole).</summary>
        void AddLinkToVariable([In] string bstrLinkToVar, [In] int offs, [In] int offsVar, [In] int size);
    }

    /// <summary>A module instance (TcCOM object) of the host.</summary>
    [ComImport]
    [Guid("4dbdb959-dca8-4683-bd44-d8b674bf9d08")]
    public interface ITcModuleInstance
    {
        void ImportXml([In] string bstrXml);
    }

    /// <summary>The host's side of a nested project (the safety project's root item).</summary>
    [ComImport]
    [Guid("843d8135-aa5b-49fb-ad2b-7f71df9b524d")]
    public interface ITcNestedProjectAO
    {
    }

    [ComImport]
    [Guid("d55ea1dc-2f90-4f7d-b4c5-9293b186a125")]
    public interface ITcTypeInstance2 : ITcTypeInstance
    {
    }

    [ComImport]
    [Guid("0bab05c7-7ad8-4f47-951b-04b3e5d85d8f")]
    public interface ITcTypeInstance7 : ITcTypeInstance2
    {
    }

    /// <summary>A tree item's publish options (named by 013's mapping dialog; no member is called).</summary>
    [ComImport]
    [Guid("6f0f2b61-3d0e-4c47-9a3c-1e8f4f0a6b52")]
    public interface ITcSmTreeItemPubOpt2
    {
    }

    /// <summary>A later tree item interface (named by 013's mapping dialog for group items; no member is called).</summary>
    [ComImport]
    [Guid("b1c7e0a4-58d2-4f3e-8c6b-2a9d7e41f0c3")]
    public interface ITcSmTreeItem22
    {
    }

    /// <summary>Lets the host tell a loader package which host version it runs.</summary>
    [ComImport]
    [Guid("2e82b1d0-fca2-4ed9-9886-970eefd5785f")]
    public interface ITcInternalVersionInfo
    {
        void SetVersion([In] uint major, [In] uint minor, [In] uint build, [In] uint revision);
    }

    /// <summary>Gives the host the Guid of the project template a nested project is created from.</summary>
    [ComImport]
    [Guid("d697eb69-718a-4922-b53b-4c221b050dec")]
    public interface ITcNestedProjectTemplate
    {
        Guid GetProjectTemplateGuid();
    }
}
