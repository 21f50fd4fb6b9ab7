/*
 * A Help page text sample compared by its text alone, so two samples with equal text are equal.
 */
namespace MelnoLio.Web.Areas.HelpPage
{
    /// <summary>
    /// A sample shown on the Help page as plain text.
    /// </summary>
    public class TextSample
    {
        public TextSample(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }

        public override bool Equals(object obj)
        {
            TextSample other = obj as TextSample;
            return other != null && Text == other.Text;
        }

        public override int GetHashCode()
        {
            // A null text hashes to 0, which agrees with Equals treating two null texts as equal.
            return Text == null ? 0 : Text.GetHashCode();
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
