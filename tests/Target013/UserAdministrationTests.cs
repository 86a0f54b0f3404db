using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Ads.StandIn;
using Host;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using TwinCAT.Ads;
using Xunit;

namespace Tests.Target013
{
    /// <summary>
    /// An EL6910 on the EtherCAT device of the target the host stand-in names (setting
    /// HOST_TARGET_NETID), its configuration made by the target system handler and pointed at the
    /// terminal as the handler does for a terminal it reads.
    /// </summary>
    internal sealed class El6910OnHost : IDisposable
    {
        public const ushort PhysAddr = 1004;
        public const uint Serial = 4711;
        public const ushort SafeAddress = 1;
        public const string AdminPassword = "TwinSAFE";
        public readonly SystemManager Host = new SystemManager();
        public readonly AmsNetId NetId;
        public readonly SafetyLogic Logic;
        public readonly TargetSystemConfigEL6910 Tsc;

        public El6910OnHost()
        {
            byte[] target = new AmsNetId(Host.GetTargetNetId()).ToBytes();
            target[4] = 2;
            NetId = new AmsNetId(target);
            Logic = AddLogic(NetId, Serial);

            Tsc = (TargetSystemConfigEL6910)new TargetSystemHandler().CreateTargetSystemConfigIndepedentFromFile(TargetSystemTypeEnum.HSafetyPLC, "EL6910");
            Tsc.AmsNetId = NetId;
            Tsc.AmsPort = PhysAddr;
            Tsc.SerialNumber = (int)Serial;
            Tsc.AdsCommunicator.SysManager = Host;
        }

        /// <summary>An EL6910 as delivered (no user besides the Administrator) on the EtherCAT device of the net id.</summary>
        public static SafetyLogic AddLogic(AmsNetId netId, uint serial)
        {
            SafetyLogic logic = new EtherCATMaster(netId).AddSlave(new SafetyLogic(PhysAddr, serial, SafeAddress));
            logic.RequestState(EtherCATSlave.StateOp);
            byte[] users = new byte[0x800];
            Hash(AdminPassword).CopyTo(users, 16);
            logic.SetObject(SafetyLogic.UserIndex, 0, users);
            return logic;
        }

        public static byte[] Hash(string password)
        {
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(Encoding.ASCII.GetBytes(password));
            }
        }

        public void Dispose()
        {
            AdsRouter.Unregister(NetId);
        }
    }

    // User administration on the EL6910 as the user administration page's logic does it
    // (LoginUser, AddNewUser, ChangeUserAccessRights, RefreshUserList of
    // UserAdministrationPropertyPageControl, a WinForms page with WPF wizard pages: started behind
    // the page, with what its pages hold).
    public class UserAdministrationTests : IDisposable
    {
        private readonly El6910OnHost mTarget = new El6910OnHost();

        public void Dispose()
        {
            mTarget.Dispose();
        }

        private Collection<AccessRights> Rights(params uint[] selected)
        {
            return new Collection<AccessRights>(mTarget.Tsc.GetAccessRightsAsDictionary
                .Select(r => new AccessRights { CheckBoxText = r.Key, IsSelected = selected.Contains(r.Value) }).ToList());
        }

        private string RightName(uint value)
        {
            return mTarget.Tsc.GetAccessRightsAsDictionary.First(r => r.Value == value).Key;
        }

        [Fact]
        public void AdministratorAddsAUserWithRightsAndChangesThem()
        {
            TargetSystemConfigEL6910 tsc = mTarget.Tsc;
            string serial = El6910OnHost.Serial.ToString();

            // LoginUser, then AddNewUser (with access rights: one data set, one download).
            Assert.Equal(0, tsc.DoLoginOnUserAdminPage("Administrator", El6910OnHost.AdminPassword, serial));
            Assert.Equal(0, tsc.Publisher.PublishLogoutDataSet());
            var newUsers = new ObservableCollection<UserInfo> { new UserInfo { UserName = "Operator", Password = "op-pass", AccesRights = Rights(2, 3, 6) } };
            tsc.DoLoginOnUserAdminPage("Administrator", El6910OnHost.AdminPassword, serial);
            byte[] data = ((TargetSystemConfigEL6910.PublisherEL6910)tsc.Publisher).BuildSafeUserDataSet(newUsers, TargetSystemConfigHSafetyPLC.UserAdministrationActions.Add);
            Assert.Equal(0, tsc.AdsCommunicator.DownloadSafeUserDataSet(data, string.Empty));
            tsc.Publisher.PublishLogoutDataSet();

            // RefreshUserList, and the new user logs in with the password given.
            Assert.Equal(new[] { "Operator" }, tsc.AdsCommunicator.GetCurrentUserList());
            var communicator = (TargetSystemConfigEL6910.AdsCommunicatorEL6910)tsc.AdsCommunicator;
            Assert.Equal(new[] { RightName(2), RightName(3), RightName(6) }.OrderBy(n => n), communicator.GetUserAccessRightsToChange("Operator").OrderBy(n => n));
            Assert.Equal(0, tsc.DoLoginOnUserAdminPage("Operator", "op-pass", serial));
            tsc.Publisher.PublishLogoutDataSet();

            // ChangeUserAccessRights: the Administrator logged in, the selected user named apart.
            tsc.DoLoginOnUserAdminPage("Administrator", El6910OnHost.AdminPassword, serial);
            var admin = new UserInfo { UserName = "Administrator", Password = El6910OnHost.AdminPassword, AccesRights = Rights(4, 16) };
            data = tsc.Publisher.BuildSafeUserDataSet(tsc.AdsCommunicator.GetCurrentUserCount(), admin, TargetSystemConfigHSafetyPLC.UserAdministrationActions.ChangeAccessRights, "Operator");
            Assert.Equal(0, tsc.AdsCommunicator.DownloadSafeUserDataSet(data, string.Empty));
            tsc.Publisher.PublishLogoutDataSet();

            Assert.Equal(new[] { RightName(4), RightName(16) }.OrderBy(n => n), communicator.GetUserAccessRightsToChange("Operator").OrderBy(n => n));
            Assert.Equal(new[] { "Operator" }, tsc.AdsCommunicator.GetCurrentUserList());
            Assert.Equal(0, tsc.DoLoginOnUserAdminPage("Operator", "op-pass", serial));
        }

        // A wrong password (or another terminal's serial number) is refused and logs nobody in;
        // a user data set downloaded without a login changes nothing.
        [Fact]
        public void WrongPasswordIsRefusedAndNothingIsWrittenWithoutLogin()
        {
            TargetSystemConfigEL6910 tsc = mTarget.Tsc;
            string serial = El6910OnHost.Serial.ToString();

            Assert.NotEqual(0, tsc.DoLoginOnUserAdminPage("Administrator", "wrong", serial));
            Assert.Null(mTarget.Logic.LoggedInUser);
            Assert.NotEqual(0, tsc.DoLoginOnUserAdminPage("Administrator", El6910OnHost.AdminPassword, (El6910OnHost.Serial + 1).ToString()));
            Assert.Null(mTarget.Logic.LoggedInUser);

            var newUsers = new ObservableCollection<UserInfo> { new UserInfo { UserName = "Intruder", Password = "x", AccesRights = Rights(3) } };
            byte[] data = ((TargetSystemConfigEL6910.PublisherEL6910)tsc.Publisher).BuildSafeUserDataSet(newUsers, TargetSystemConfigHSafetyPLC.UserAdministrationActions.Add);
            Assert.NotEqual(0, tsc.AdsCommunicator.DownloadSafeUserDataSet(data, string.Empty));
            Assert.Empty(tsc.AdsCommunicator.GetCurrentUserList());
        }
    }
}
