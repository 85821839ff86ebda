using Pridania.Miriro.Common.Contribution.Models;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Service
{
    /// <summary>
    /// What the Excel add-in asks of the table designer through the PowerPoint add-in's automation object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface IPridaniaTableDesignerService
    {
        void CreateNewGrid(DataResult2 dataResult, object callback, string origin);

        void EditGrid(DataResult2 dataResult, object callback, string templateId, string origin);

        void RenderGrid(DataResult2 dataResult, object callback, string templateId, bool startOnNewSlide = false);
    }
}
