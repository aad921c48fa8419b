/*
 * Pairs a log label with the line count it was created with.
 */
namespace com.rg.RgOne 
{
    /// <summary>
    /// Log textItem.
    /// </summary>
    public class LogTextItem
    {
        public RgLabel mLogText;//文字
        public int mLines;//行数，一行一行来创建的

        public LogTextItem (RgLabel logText, int lines)
        {
            mLogText = logText;
            mLines = lines;
        }
    }
}
