/*
 * Adds a new team library path to the settings, named Team_ plus the lowest index not yet in use.
 */
using System.Linq;
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Common.Model.Library;

namespace Pridania.Miriro.Common.Model.Settings.Commands
{
	public class CommandAddTeamLibraryPath : CommandBase
	{
		public CommandAddTeamLibraryPath()
			: base(new Annotation("New", "New", "Settings_Node_TeamCaption"), string.Empty)
		{ }

		protected override void ExecuteCore(object value)
		{
			Configuration.Settings settings = PridaniaFactory.GetInstance<Configuration.Settings>();
			// Every team key is expected to end in an underscore-separated integer such as Team_3;
			// int.Parse throws if that last segment is not a number.
			LibraryInstancePath[] teamLibraryPaths = (from p in settings.LibraryPaths
													 where p.LibraryInstanceType == LibraryInstanceType.Team
													 orderby int.Parse(p.Key.SplitByUnderscore().Last())
													 select p).ToArray();
			int nextIndex = teamLibraryPaths.Length + 1;// default value
			// Walks the sorted indices and stops at the first gap. Existing indices 1, 2, 4 give
			// 3; indices 1, 2, 3 keep the default 4.
			for (int i = 0; i < teamLibraryPaths.Length; i++)
			{
				int index = int.Parse(teamLibraryPaths[i].Key.SplitByUnderscore().Last());
				if (i + 1 != index)// check for missing index (from teamLibraryPaths). otherwise continue testing.
				{
					nextIndex = i + 1;//Found a missing index.
					break;
				}
			}
			settings.LibraryPaths.Add(new LibraryInstancePath($"Team_{nextIndex}", LibraryInstanceType.Team, string.Empty));
		}
	}
}
