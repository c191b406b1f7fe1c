/*
 * Plain data holders: a keyword's text with an ID, and a message paired with a kill-switch string.
 */
namespace Keyword_Feast
{
    public class KeywordFound
    {
        public string KeywordText { get; set; }
        public int IDofKeyword { get; set; }
    }

    public class ServerMessage
    {
        public string MessageToShow { get; set; }
        public string KillSwitch { get; set; }
    }

}
