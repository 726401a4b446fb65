using System.Configuration;

namespace DBStat
{
    public sealed partial class MyApp
    {
        /// <summary>
        /// Sets every setting to its own value before saving: Mono's settings provider writes a
        /// setting that was not set in this run as empty, which would clear the settings that a
        /// window does not edit.
        /// </summary>
        public override void Save()
        {
            foreach (SettingsProperty property in Properties)
            {
                this[property.Name] = this[property.Name];
            }
            base.Save();
        }
    }
}
