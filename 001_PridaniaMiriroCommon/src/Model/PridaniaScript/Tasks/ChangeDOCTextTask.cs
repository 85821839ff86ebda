namespace Pridania.Miriro.Common.Model.PridaniaScript.Tasks
{
    /// <summary>
    /// The script row gives it no document and no text: there is nothing to change.
    /// </summary>
    [Task("ChangeDOCText")]
    public class ChangeDOCTextTask : Task
    {
        public override void Execute()
        {
        }
    }
}
