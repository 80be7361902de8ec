/*
 * Registers the service with the installer tooling. RunInstaller(true) lets the install utility
 * find this class, which adds two installers: one that runs the process under LocalSystem, and one
 * that registers VVXService with automatic start.
 */
using System.Configuration.Install;
using System.ServiceProcess;

namespace VVXService
{
    [System.ComponentModel.RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer
    {
        public ProjectInstaller()
        {            
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();

            // serviceProcessInstaller1
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;

            // serviceInstaller1
            this.serviceInstaller1.Description = "Service to monitor VVXServer IPDesktopSoftphone ";
            this.serviceInstaller1.DisplayName = "VVXService";
            this.serviceInstaller1.ServiceName = "VVXService";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
           
            // ProjectInstaller
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;
    }

}
