/*
 * Holds a text cell whose text starts as "Untitled".
 */
namespace EvreRex
{
    public class RowItemText : RowItem
    {
        private string text = "Untitled";
        private string aHighligtSubText = string.Empty;

        public RowItemText()
            : base()
        {
            this.SetDataType(RowItemType.RowItemText);
        }

        public RowItemText(string aText)
            : this()
        {
            this.text = aText;
        }

        public string Text
        {
            get { return this.text; }
            // Assigning Text raises no PropertyChanged.
            set
            {
                if (text != value)
                {
                    this.text = value;
                }
            }
        }

        virtual protected bool ShouldSerializeText()
        {
            // Text is persisted even when it still holds "Untitled".
            return true;
        }

        virtual protected bool ShouldSerializeHighlightSubText()
        {
            return this.aHighligtSubText != null && this.aHighligtSubText.Length > 0;
        }
    }
}
