using System.Collections.Generic;
using Pridania.Miriro.Common.Model.PridaniaScript.Tasks;

namespace Pridania.Miriro.Common.Model.PridaniaScript
{
    /*
     * Scripts will be stored in the platform specific script folder in LoadScripts/ResourceScripts/platform 
     * There is no save functionality, the content will readed from the xml file 
     */
    public class PridaniaScript
    {
        private string name;
        private List<Task> taskList;
        private List<PridaniaScript> subScript;

        public PridaniaScript()
        {
            // Both lists start empty, so Execute on a new script does nothing.
            TaskList = new List<Task>();
            SubScript = new List<PridaniaScript>();
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public List<Task> TaskList
        {
            get { return taskList; }
            set { taskList = value; }
        }

        public List<PridaniaScript> SubScript
        {
            get { return subScript; }
            set { subScript = value; }
        }

        /// <summary>
        /// All of this script's tasks run in list order before any sub script. Sub scripts run
        /// depth first. An exception from a task stops everything after it.
        /// </summary>
        public void Execute()
        {
            foreach (Task task in TaskList)
            {
                task.Execute();
            }

            foreach (var script in SubScript)
            {
                script.Execute();
            }
        }
    }
}
