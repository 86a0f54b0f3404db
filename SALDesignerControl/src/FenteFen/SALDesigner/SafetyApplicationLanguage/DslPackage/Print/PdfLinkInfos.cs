/*
 * Hands out one link info per printed object, creating it on first request and returning the same
 * instance after that, so a chapter that sets the page and a page that links to it share the same
 * object. Every public overload goes through Get, which keeps a separate table for each info type
 * and keys it by the object itself. Which table an object lands in follows the overload chosen for
 * the argument's static type.
 */
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Where each printed object of the document ended up: the chapters set PrintedObject to the
    /// page that shows the object, and the pages read it back to point their links there. An
    /// object asked for the first time gets an info without a page, so a link to something never
    /// printed stays without target.
    /// </summary>
    public class PdfLinkInfos
    {
        /// <summary>
        /// Pairs an object with the page it was printed on. The object is fixed at construction,
        /// and PrintedObject stays null until some chapter assigns it.
        /// </summary>
        public class LinkInfo<T>
        {
            public LinkInfo(T linkedObject)
            {
                LinkedObject = linkedObject;
            }

            public T LinkedObject { get; private set; }
            public PdfPageBase PrintedObject { get; set; }
        }

        /// <summary>
        /// One subclass per kind of object gives each kind its own info type, and so its own table
        /// in Get.
        /// </summary>
        public class FunctionBlockLinkInfo : LinkInfo<FunctionBlockBase> { public FunctionBlockLinkInfo(FunctionBlockBase o) : base(o) { } }
        public class XFormLinkInfo : LinkInfo<XForm> { public XFormLinkInfo(XForm o) : base(o) { } }
        public class SafetyAliasDeviceLinkInfo : LinkInfo<SafetyAliasDevice> { public SafetyAliasDeviceLinkInfo(SafetyAliasDevice o) : base(o) { } }
        public class StandardAliasDeviceLinkInfo : LinkInfo<StandardAliasDevice> { public StandardAliasDeviceLinkInfo(StandardAliasDevice o) : base(o) { } }
        public class GlobalVariableInfo : LinkInfo<GlobalVariable> { public GlobalVariableInfo(GlobalVariable o) : base(o) { } }
        public class LocalVariableInfo : LinkInfo<Variable> { public LocalVariableInfo(Variable o) : base(o) { } }
        public class OutPortLinkInfo : LinkInfo<OutPort> { public OutPortLinkInfo(OutPort o) : base(o) { } }
        public class ContentLinkInfo : LinkInfo<String> { public ContentLinkInfo(String o) : base(o) { } }
        public class SafetyApplicationLinkInfo : LinkInfo<SafetyApplication> { public SafetyApplicationLinkInfo(SafetyApplication o) : base(o) { } }
        public class NetworkLinkInfo : LinkInfo<Network> { public NetworkLinkInfo(Network o) : base(o) { } }
        public class UserFbLibraryLinkInfo : LinkInfo<UserFbLibrary> { public UserFbLibraryLinkInfo(UserFbLibrary o) : base(o) { } }

        // One table per kind of object; objects are told apart by reference, content entries by text.
        private readonly Dictionary<Type, Dictionary<object, object>> mInfos = new Dictionary<Type, Dictionary<object, object>>();

        /// <summary>
        /// Looks up the table for TInfo and adds an empty one the first time. It then looks up the
        /// info for the object and calls create only when none is stored. The final cast cannot
        /// fail, because a TInfo table is only ever filled with results of a create that returns
        /// TInfo.
        /// </summary>
        private TInfo Get<TKey, TInfo>(TKey linkedObject, Func<TKey, TInfo> create)
        {
            Dictionary<object, object> infos;
            if (!mInfos.TryGetValue(typeof(TInfo), out infos))
            {
                infos = new Dictionary<object, object>();
                mInfos.Add(typeof(TInfo), infos);
            }

            object info;
            // Keys use the default equality of their type, so two distinct strings with the same
            // text share one ContentLinkInfo; a null object makes the dictionary throw.
            if (!infos.TryGetValue(linkedObject, out info))
            {
                info = create(linkedObject);
                infos.Add(linkedObject, info);
            }
            return (TInfo)info;
        }

        /// <summary>
        /// Repeated calls with the same function block return the same info, so a page that one
        /// caller sets on it is seen by every other caller.
        /// </summary>
        public FunctionBlockLinkInfo GetPdfLinkInfo(FunctionBlockBase functionBlock) => Get(functionBlock, o => new FunctionBlockLinkInfo(o));
        public XFormLinkInfo GetPdfLinkInfo(XForm form) => Get(form, o => new XFormLinkInfo(o));
        public SafetyAliasDeviceLinkInfo GetPdfLinkInfo(SafetyAliasDevice aliasDevice) => Get(aliasDevice, o => new SafetyAliasDeviceLinkInfo(o));
        public StandardAliasDeviceLinkInfo GetPdfLinkInfo(StandardAliasDevice aliasDevice) => Get(aliasDevice, o => new StandardAliasDeviceLinkInfo(o));
        public GlobalVariableInfo GetPdfLinkInfo(GlobalVariable variable) => Get(variable, o => new GlobalVariableInfo(o));
        public LocalVariableInfo GetPdfLinkInfo(Variable variable) => Get(variable, o => new LocalVariableInfo(o));
        public OutPortLinkInfo GetPdfLinkInfo(OutPort outPort) => Get(outPort, o => new OutPortLinkInfo(o));
        public ContentLinkInfo GetPdfLinkInfo(String content) => Get(content, o => new ContentLinkInfo(o));
        public SafetyApplicationLinkInfo GetPdfLinkInfo(SafetyApplication safety) => Get(safety, o => new SafetyApplicationLinkInfo(o));
        public NetworkLinkInfo GetPdfLinkInfo(Network network) => Get(network, o => new NetworkLinkInfo(o));
        public UserFbLibraryLinkInfo GetPdfLinkInfo(UserFbLibrary library) => Get(library, o => new UserFbLibraryLinkInfo(o));
    }
}
