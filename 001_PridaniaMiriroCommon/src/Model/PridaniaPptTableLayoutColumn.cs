namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// A column of a <see cref="PridaniaPptTableLayout"/>.
    /// </summary>
    public class PridaniaPptTableLayoutColumn
    {
        public string Name { get; set; }
    }
}
