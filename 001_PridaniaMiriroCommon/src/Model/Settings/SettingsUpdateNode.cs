/*
 * Shows online-update status for a settings tree node and offers an update command. The
 * constructor picks one message and one brush, once, when the node is built. If a connection
 * exists and an update is both allowed and available, the command is enabled. If a restart is
 * pending, it shows the previously installed version; otherwise it shows a neutral notice. Each
 * PropertyChanged on IsUpdateAvailable calls NotifyCanExecuteChanged, so bound controls re-query
 * CanExecute.
 */
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Forms;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Updater;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Media;

namespace Pridania.Miriro.Common.Model.Settings
{
    public class SettingsUpdateNode : PridaniaTreeNode
    {
        public SettingsUpdateNode() : base(new Annotation("OnlineUpdate"))
        {
            // Executing first clears the availability flag, which disables the command through the
            // PropertyChanged subscription. It then runs the update and switches to an orange
            // restart prompt that names the latest version reported by the updater.
            updateCommand = new RelayCommand("Update", string.Empty, () => {
                IsUpdateAvailable.Value = false;
                PridaniaUpdater.Update(true);
                Information.Value = "Update auf v" + PridaniaUpdater.GetLatestVersionFromURL() + " heruntergeladen, führen Sie einen Neustart durch um das Update zu übernehmen!";
                InformationColor.Value = Brushes.Orange;
                IsUpdateAvailable.Value = false;
                return;
            }, () => { return IsUpdateAvailable.Value; });

            // Subscribing before the checks below means setting the flag to true in the first
            // branch already refreshes the command's state.
            IsUpdateAvailable.PropertyChanged += OnCanExecuteChanged;

            // The connectivity check receives an argument of 10000; without a connection the
            // updater is never queried.
            if (Analytics.CurrentSystem.CheckForInternetConnection(10000))
            {
                if (PridaniaUpdater.UpdateAllowed() && PridaniaUpdater.UpdateAvailable())
                {
                    IsUpdateAvailable.Value = true;
                    Information.Value = "Eine neue Version ist verfügbar: v" + PridaniaUpdater.GetLatestVersionFromURL().ToString();
                    InformationColor.Value = Brushes.Green;
                }
                else if (PridaniaUpdater.RestartRequired())
                {
                    // The version shown here comes from the UpdatedToVersion setting, not from the
                    // updater.
                    Information.Value = "Neustart erforderlich, alte Version weiterhin im Einsatz: v" + PridaniaFactory.GetInstance<Configuration.Settings>().UpdatedToVersion.Value + " (Neustart erforderlich!)";
                    InformationColor.Value = Brushes.Orange;
                }
                else
                {
                    Information.Value = "Nach Updates wird automatisch gesucht.";
                    InformationColor.Value = Brushes.DarkGray;
                }
            }
            else
            {
                Information.Value = "Keine Internetverbindung, automatische Updates nicht verfügbar.";
                InformationColor.Value = Brushes.DarkGray;
            }
        }
        
        private readonly NotifiableObject<bool> isUpdateAvailable = new NotifiableObject<bool>();
        public NotifiableObject<bool> IsUpdateAvailable
        {
            get
            {
                return isUpdateAvailable;
            }
        }

        /// <summary>
        /// Unlike IsUpdateAvailable, this container can be replaced through the setter; the
        /// constructor only writes its Value.
        /// </summary>
        private NotifiableObject<string> information = new NotifiableObject<string>();
        public NotifiableObject<string> Information
        {
            get
            {
                return information;
            }
            set
            {
                information = value;
            }
        }

        private NotifiableObject<SolidColorBrush> informationColor = new NotifiableObject<SolidColorBrush>();
        public NotifiableObject<SolidColorBrush> InformationColor
        {
            get
            {
                return informationColor;
            }
            set
            {
                informationColor = value;
            }
        }

        /// <summary>
        /// Because ?: binds looser than ??, the empty-string fallback applies only to the
        /// assembly-version branch; both branches format four version components.
        /// </summary>
        private readonly NotifiableObject<string> version = new NotifiableObject<string>(ApplicationDeploymentExtensions.IsNetworkDeployed() ? ApplicationDeploymentExtensions.CurrentDeploymentVersion().ToString(4) + " (Installiert)" : typeof(PridaniaAboutFormNew).Assembly.AssemblyVersion().ToString(4) ?? string.Empty);
        public NotifiableObject<string> Version
        {
            get
            {
                return version;
            }
        }

        private readonly CommandBase updateCommand;
        public CommandBase UpdateCommand
        {
            get
            {
                return updateCommand;
            }
        }

        /// <summary>
        /// Sender and property name are ignored, so any PropertyChanged on the flag triggers a
        /// re-query.
        /// </summary>
        private void OnCanExecuteChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateCommand.NotifyCanExecuteChanged();
        }
    }
}
