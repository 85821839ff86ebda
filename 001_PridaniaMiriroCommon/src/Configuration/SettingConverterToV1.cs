/*
 * Moves settings from earlier keys to the version 1 layout of the shared ConfigurationFile.
 * MustRun checks only the settings version entry. Run calls TransferValue for each setting;
 * TransferValue reads the old entry, removes it, and writes the new one only when the value
 * differs from the given default.
 */
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Service.Task;

namespace Pridania.Miriro.Common.Configuration
{
    public class SettingConverterToV1 : ISettingConverter
    {
        public decimal LatestVersion => 1.0m;

        /// <summary>
        /// TryGetValue yields null when the version entry is absent, so a missing or empty entry
        /// means the migration must run.
        /// </summary>
        public bool MustRun()
        {
            return PridaniaFactory.GetInstance< ConfigurationFile >()
                .TryGetValue<string>( Globals.ConfigurationSection, Globals.SettingsVersionEntry ).IsNullOrEmpty();
        }

        public void Run()
        {
            var config = PridaniaFactory.GetInstance< ConfigurationFile >();

            // If the stored value matches the default false per Comparator.AreSame, the old entry
            // is deleted and nothing is written; a stored True is rewritten under the new key.
            config.TransferValue<bool>( Globals.DefaultSectionGroup, "SimplifyPresentation",
                Globals.DefaultSectionGroup, Globals.SimplifyPresentationEntry, false );
            config.TransferValue<bool>( Globals.DefaultSectionGroup, "DropCache", Globals.DefaultSectionGroup,
                Globals.DropCachedFilesEntry, true );
            config.TransferValue<bool>( Globals.DefaultSectionGroup, "ShowDroppedSuccessful",
                Globals.DefaultSectionGroup, Globals.NotifyDropEntry, true );

            config.TransferValue( "ConfigurationFileSwitches", "DefaultPath", Globals.ConfigurationSection,
                "DefaultPath", string.Empty );
            // The whole old group is removed once its DefaultPath value has been moved.
            config.TryDeleteNode( "ConfigurationFileSwitches" );

            config.TransferValue<bool>( Globals.DefaultSectionGroup, "TranslateXpsDocuments",
                Globals.ConfigurationSection, "TranslateXpsDocuments", true );
            config.TransferValue<bool>( Globals.DefaultSectionGroup, "TransformXaml", Globals.ConfigurationSection,
                "TransformXaml", true );
            config.TransferValue<bool>( Globals.DefaultSectionGroup, "UsingDroppedDocuments",
                Globals.ConfigurationSection, "UsingDroppedDocuments", true );
        }
    }
}
