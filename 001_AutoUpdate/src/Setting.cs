/*
 * Holds a single string setting.
 */
namespace AutoUpdate
{
    public class Setting
    {
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string SER { get; set; } = "";
    }
}
