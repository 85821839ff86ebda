namespace Pridania.Miriro.Common.Model.Settings
{
    using Data;

    public class SettingsNodeAddLibraryPath : PridaniaTreeNode
    {
        private readonly CommandBase _commandAdd;

        public SettingsNodeAddLibraryPath()
            : base(Annotation.Empty)
        {
            _commandAdd = new Commands.CommandAddTeamLibraryPath();
        }

        public CommandBase CommandAdd => _commandAdd;
    }
}
