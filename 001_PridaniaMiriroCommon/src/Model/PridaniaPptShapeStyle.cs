namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// The formatting of a shape kept by a table layout, with the ID it is stored under.
    /// </summary>
    public class PridaniaPptShapeStyle : Ppt.Shape
    {
        public string ID
        {
            get { return Value<string>(); }
            set { SetValue(value); }
        }
    }
}
