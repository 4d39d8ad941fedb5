namespace GingerCore
{
    /// <summary>
    /// A word (lexeme) of a text; key words are the ones a search or detection matched.
    /// </summary>
    public class SemanticItem
    {
        public SemanticItem(string text, bool isKey)
        {
            Text = text ?? string.Empty;
            IsKey = isKey;
        }

        public string Text { get; private set; }

        public bool IsKey { get; private set; }

        public string GetDisplayText()
        {
            return Text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
