namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public class RoundConstants
    {
        public RoundConstants()
        {
            
        }

        /// <summary>
        /// Round to 3 decimals per default
        /// </summary>
        public static int ShapeCoordinates = 3;

        /// <summary>
        /// 2 floats are evaluated to the same value if the difference is smaller than this constant
        /// </summary>
        public static float Tolerance = 0.001f;
    }
}
