/*
 * Lists number comparison conditions: match, mismatch, and four ordering tests.
 */
namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.Formating
{
    public enum NumberFormatCondition
    {
        Match,
        DontMatch,
        Above,
        AboveOrEqual,
        Below,
        BelowOrEqual
    }
}
