using System.Globalization;

namespace com.rg.RgOne
{
    public class UtilG
    {
        /// <summary>
        /// Destroys the view's object (if any) and returns null, for <c>x = UtilG.Destroy(x)</c>.
        /// </summary>
        public static T Destroy<T>(T obj) where T : RgView
        {
            if (obj != null)
                UnityEngine.Object.Destroy(obj.go);
            return default(T);
        }

        /// <summary>
        /// Table text to int; empty or not a number gives 0.
        /// </summary>
        public static int ConvertToInt32(string s)
        {
            int r;
            int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out r);
            return r;
        }

        public static int ConvertToInt32(float f)
        {
            return (int)f;
        }

        /// <summary>
        /// Table text to float; empty or not a number gives 0.
        /// </summary>
        public static float ConvertToFloat(string s)
        {
            float r;
            float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out r);
            return r;
        }
    }
}
