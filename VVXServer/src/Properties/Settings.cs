using System.Configuration;

namespace VVXServer.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Mono's settings provider does not read the userSettings section of VVXServer.exe.config
        /// (where InstallerVVX writes the values), so they are taken from it once loaded.
        /// </summary>
        public Settings()
        {
            SettingsLoaded += (sender, e) =>
            {
                ClientSettingsSection section = ConfigurationManager.GetSection("userSettings/VVXServer.Properties.Settings") as ClientSettingsSection;
                if (section == null)
                    return;
                foreach (SettingElement element in section.Settings)
                {
                    SettingsPropertyValue value = PropertyValues[element.Name];
                    if (value != null && !value.IsDirty)
                    {
                        value.SerializedValue = element.Value.ValueXml.InnerText;
                        value.Deserialized = false;
                    }
                }
            };
        }
    }
}
