/*
 * Distinguishes four table paint modes: editing, rendering, preview rendering, and one named
 * PrimaryDataSourceType.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Service
{
    public enum TablePaintMode
    {
        Edit,
        Render,
        PreviewRender,
        PrimaryDataSourceType
    }
}
