/*
 * Creates every menu command of the safety-language package, registers it with the Visual Studio
 * menu-command service, and keeps a lookup of the commands by CommandID. The constructor fetches
 * the OleMenuCommandService from the package first, because every later Register call hands its
 * command to that service. The as-cast gives null if the service is missing or of another type.
 * Each Register call adds the command to the service and then to the dictionary that
 * GetMenuCommand reads. GetMenuCommand returns null for an ID that was never registered. Lookups
 * compare CommandID values by their Guid and numeric ID, not by reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands {

    /// <summary>
    /// Owns the registration of all commands for one package. The whole set is built in the
    /// constructor, and no shown method adds or removes entries afterwards, so the dictionary is
    /// complete once construction ends.
    /// </summary>
    internal class SafetyCmdsRegistrar {

        /// <summary>
        /// Package which provides the menu-command service.
        /// </summary>
        private SafetyApplicationLanguagePackage mPackage;

        /// <summary>
        /// Menu-command service.
        /// </summary>
        private OleMenuCommandService mCommandService;

        /// <summary>
        /// A dictionary for all menu commands.
        /// Key: CommandId
        /// Value: Registered command 
        /// </summary>
        private Dictionary<CommandID, MenuCommand> mMenuCommands = new Dictionary<CommandID, MenuCommand>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="package">Safety application language package.</param>
        public SafetyCmdsRegistrar(SafetyApplicationLanguagePackage package) {
            // Remember package.
            this.mPackage = package;
            // Retrieve menu command service.
            this.mCommandService = ((IServiceProvider)this.mPackage).GetService(typeof(IMenuCommandService)) as OleMenuCommandService;

            //
            // Register project menu commands (toggle buttons in safety editor)
            //
            Register(new VerifyProjectMenuCommand(package));
            // Dictionary.Add throws ArgumentException on a repeated key. Every command registered
            // below, including each indexed instance, must therefore carry a CommandID that no
            // other command here uses; a clash stops the constructor partway through the list.
            Register(new VerifyProjectAndHardwareMenuCommand(package));
            Register(new ProjectDownloadMenuCommand(package));
            Register(new ProjectDeleteMenuCommand(package));
            Register(new ProjectCustomizeMenuCommand(package));
            Register(new MultiProjectDownloadMenuCommand(package));
            Register(new DownloadSafeAddressMenuCommand(package));
            Register(new ProjectOnlineViewToggleMenuCommand(package));
            Register(new ProjectCrcDisplayMenuCommand(package));
            Register(new DatasetCrcsMenuCommand(package));
            Register(new GenerateDocumentationMenuCommand(package));
            Register(new ExportProjectXmlMenuCommand(package));
            Register(new ExportProjectBinMenuCommand(package));
            Register(new EditTwinSAFEGroupOrderCommand(package));
            Register(new CheckSafeAddressesCommand(package));
            Register(new SortGroupsMenuCommand(package));
            Register(new SortGroupsOrderIdAscendingCommand(package));
            Register(new SortGroupsAlphabeticalAscendingCommand(package));
            Register(new SortGroupsAlphabeticalDescendingCommand(package));
            Register(new ExportProjectMenuMenuCommand(package));
            Register(new AddMultipleStandardAliasesMenuCommand(package));
            Register(new ImportAliasesFromIoMenuCommand(package));
            Register(new SortAliasDevicesMenuCommand(package));
            Register(new SortAliasDevicesAlphabeticalAscendingCommand(package));
            Register(new SortAliasDevicesAlphabeticalDescendingCommand(package));
            Register(new SortAliasDevicesProcessImagePositionCommand(package));
            Register(new BuildModuleTestsMenuCommand(package));
            Register(new DebugModuleTestsMenuCommand(package));
            Register(new RunModuleTestsMenuCommand(package));
            Register(new AddGlobalVariableListMenuCommand(package));
            Register(new AddUserFbCommand(package));
            Register(new AddMultiSettingCommand(package));
            Register(new AddHashValueDefinitionsCommand(package));
            Register(new SafeMotionWizardCommand(package));
            Register(new FwUpdateWizardCommand(package));
            //
            // Register server selection commands 
            //
            Register(new GotoTargetSystemPhysicalDeviceTaskCommand(package));
            Register(new GotoConnectionPhysicalDeviceCommand(package));
            Register(new GotoStandardSingleLinkVariableCommand(package));
            Register(new GotoStandardLinkVariableMenuCommand(package));
            // Registers 128 instances of the same command type with indexes 0 through 127. Because
            // Register inserts into a dictionary with unique keys, the index must be what gives
            // each instance its own CommandID.
            for (int intIndex = 0; intIndex < 128; intIndex++) {
                // mPackage was set from package at the start of the constructor, so these
                // instances get the same package reference as the named commands.
                Register(new GotoStandardLinkVariableCommand(mPackage, intIndex));
            }
            Register(new TakeNameOverFromLinkedVariableCommand(package));

            //
            // Register debugger control commands
            //
            Register(new DebuggerCommand(package));
            Register(new DebuggerStartCommand(package));
            Register(new DebuggerPauseCommand(package));
            Register(new DebuggerStepCycleCommand(package));
            Register(new DebuggerStepSingleCommand(package));
            //
            // Register user FB commands
            //
            Register(new UserFbFolderNodeRemoveUnusedUFbsCommand(package));
            Register(new UserFbFolderNodeSaveAsLibCommand(package));
            Register(new UserFbFolderNodeSaveAsLibAndInstallCommand(package));
            Register(new UserFbFileNodeMenuUsedByCommand(package));
            // Same pattern as the earlier loop: 128 indexed instances, 0 through 127, each needing
            // a distinct CommandID to get past the dictionary insert in Register.
            for (int intIndex = 0; intIndex < 128; intIndex++) {
                Register(new UserFbFileNodeUsedByCommand(mPackage, intIndex));
            }
            //
            // Register library commands
            //
            Register(new SafetyReferencesContainerNodeAddLibCommand(package));
            Register(new SafetyReferencesContainerNodeRepositoryCommand(package));
            Register(new SafetyReferencesContainerNodeRemovedUnusedLibsCommand(package));
            Register(new SafetyReferenceNodeDetailsCommand(package));
            Register(new SafetyReferenceNodeDependenciesCommand(package));
            Register(new SafetyReferenceMenuUsedByCommand(package));
            // Third block of 128 indexed registrations. GetMenuCommand finds one of these later
            // only if the CommandID asked for equals the one produced for that index.
            for (int i = 0; i < 128; i++) {
                Register(new SafetyReferenceNodeUsedByCommand(mPackage, i));
            }
            //
            // Target-Combobox commands
            //
            Register(new ProjectTargetComboboxCommand(package));
            // These are the last registrations. By the end of the constructor the dictionary holds
            // the named commands plus the three blocks of 128 indexed ones, and the service holds
            // each of them as well.
            Register(new ProjectTargetListComboboxCommand(package));
        }

        /// <summary>
        /// Registers a menu command.
        /// </summary>
        /// <param name="command">Menu command.</param>
        private void Register(MenuCommand command) {
            // Register menu command.
            this.mCommandService.AddCommand(command);
            // Memorize command for later use
            this.mMenuCommands.Add(command.CommandID, command);
        }

        /// <summary>
        /// Retrieves a menu command.
        /// </summary>
        /// <param name="cmdId">Command Id.</param>
        /// <returns>Menu command</returns>
        internal MenuCommand GetMenuCommand(CommandID cmdId) {

            // Menu command
            MenuCommand command = null;

            // Find menu command.
            this.mMenuCommands.TryGetValue(cmdId, out command);

            // Return menu command.
            return command;
        }

    }
}
