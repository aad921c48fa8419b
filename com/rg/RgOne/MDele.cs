/*
 * A parameterless void delegate type, nested in MDele as MCallback.
 */
namespace com.rg.RgOne
{
    public class MDele
    {
        public delegate void MCallback();
    }
}
